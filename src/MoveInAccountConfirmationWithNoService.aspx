<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move In Account - Confirmation</title></head>
<body>
<form id="form1" runat="server">
<wx:GroupArea ID="gaConfirmation3" runat="server" Title="Confirmation"></wx:GroupArea>
<wx:NavigationBar ID="NavigationBar1" runat="server"><wx:Button ID="btContinue" runat="server" ButtonText="Continue" ClickRuleId="OnSaveMoveInAccount" /> <wx:Button ID="btCancel" runat="server" ButtonText="Cancel" ClickRuleId="OnClickCancelConfirmation" /></wx:NavigationBar>
</form>
</body>
</html>
