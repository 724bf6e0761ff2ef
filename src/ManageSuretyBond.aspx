<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Surety Bond</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSave" runat="server" ButtonText="Save" ClickRuleId="OnClickSave" />
  <wx:Button ID="btnClose" runat="server" ButtonText="Close" ClickRuleId="OnClickClose" />
</wx:NavigationBar>
<wx:GroupArea ID="gaSuretyBond" runat="server" Title="Surety Bond">
  <wx:EditBox ID="ebPolicyNumber" runat="server" Caption="Policy number" MaxLength="40" />
</wx:GroupArea>
</form>
</body>
</html>
