<%@ Control Language="C#" %>
<wx:GroupArea ID="gaDirectDebitHeading" runat="server" Title=""></wx:GroupArea>
<wx:UserControlContainer ID="UCCDirectDebitDetails" runat="server" />
