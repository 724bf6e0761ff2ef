<%@ Control Language="C#" %>
<wx:GroupArea ID="gaSearchParameter" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaSearchParameter1" runat="server" Title=""></wx:GroupArea>
