<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move In Account</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickMoveInOwnerDone" />
  <wx:Button ID="btnClose" runat="server" ButtonText="Close" ClickRuleId="CloseMoveInWindow" />
  <wx:Label ID="lblIncorrectAddress" runat="server" Text="Incorrect address?" InfoViewer="OnClickIncorrectAddress" />
</wx:NavigationBar>
<wx:GroupArea ID="gaMoveInOwner1" runat="server" Title="Move In Account"></wx:GroupArea>
<wx:UserControlContainer ID="uccContainsGroupArea" runat="server" />
<wx:UserControlContainer ID="UCCDirectDebit" runat="server" />
</form>
</body>
</html>
