<%@ Control Language="C#" %>
<wx:GroupArea ID="gaCIAlerts" runat="server" Title="Alerts"></wx:GroupArea>
