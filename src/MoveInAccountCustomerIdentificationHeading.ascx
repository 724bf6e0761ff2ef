<%@ Control Language="C#" %>
<wx:GroupArea ID="gaCustIdentHead" runat="server" Title=""></wx:GroupArea>
