<%@ Control Language="C#" %>
<wx:GroupArea ID="gaCommentsSA" runat="server" Title="Comments"><div>Comments <wx:EditBox ID="ebCommentsSA" runat="server" ComponentId="AccountContact" Property="Contact.Comments" /></div></wx:GroupArea>
