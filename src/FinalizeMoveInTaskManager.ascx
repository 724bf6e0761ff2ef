<%@ Control Language="C#" %>
<wx:GroupArea ID="gaFinalizeMoveIn" runat="server" Title="Finalize Move-In"><wx:Label ID="lblFinalizeMoveIn" runat="server" Text="Finalizes the move-in of the accounts that the task selects." /></wx:GroupArea>
