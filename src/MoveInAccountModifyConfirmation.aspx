<%@ Page Language="C#" CodeBehind="MoveInAccountModifyConfirmation.aspx.cs" Inherits="Welririx.Billing.MoveInAccountModifyConfirmation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Modify Move-In Confirmation</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSpacer" runat="server" ButtonText="&nbsp;" ClickRuleId="" Enabled="false" />
  <wx:Button ID="btnClose" runat="server" ButtonText="Cancel" ClickRuleId="OnClickCancelConfirmation" />
  <wx:Button ID="btnSave" runat="server" ButtonText="Continue" ClickRuleId="OnClickContinueConfirmation" />
</wx:NavigationBar>
<wx:GroupArea ID="gaModifyConfirmationMessage" runat="server" Title="Confirmation"></wx:GroupArea>
</form>
</body>
</html>
