<%@ Control Language="C#" %>
<wx:GroupArea ID="gaSeasonalAddressHeading" runat="server" Title=""></wx:GroupArea>
