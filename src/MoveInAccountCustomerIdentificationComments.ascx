<%@ Control Language="C#" %>
<wx:GroupArea ID="gaCommentsCI" runat="server" Title="Comments"><div>Comments <wx:EditBox ID="ebCommentsCI" runat="server" ComponentId="AccountContact" Property="Identity.Comments" /></div></wx:GroupArea>
