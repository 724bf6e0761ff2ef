<%@ Control Language="C#" %>
<wx:GroupArea ID="gaServices" runat="server" Title=""></wx:GroupArea>
