<%@ Page Language="C#" Inherits="Welririx.UI.Web.StartPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move-In Screens</title></head>
<body>
<form id="form1" runat="server">
<h1>Move-in screens</h1>
<wx:GroupArea ID="gaMoveIn" runat="server" Title="Move in an account at an address">
  Address key <wx:EditBox ID="ebAddressKey" runat="server" Format="Integer" />
  Occupant type (Owner, Tenant or Builder; may be left empty) <wx:EditBox ID="ebOccupantType" runat="server" />
  <wx:Button ID="btnMoveIn" runat="server" ButtonText="Move in" ClickRuleId="OnClickMoveIn" />
</wx:GroupArea>
<wx:GroupArea ID="gaCancelMoveIn" runat="server" Title="Cancel a move-in">
  Account key <wx:EditBox ID="ebCancelAccountKey" runat="server" Format="Integer" />
  <wx:Button ID="btnCancelMoveIn" runat="server" ButtonText="Cancel move-in" ClickRuleId="OnClickCancelMoveIn" />
</wx:GroupArea>
<wx:GroupArea ID="gaModifyMoveIn" runat="server" Title="Modify a move-in">
  Account key <wx:EditBox ID="ebModifyAccountKey" runat="server" Format="Integer" />
  <wx:Button ID="btnModifyMoveIn" runat="server" ButtonText="Modify move-in" ClickRuleId="OnClickModifyMoveIn" />
</wx:GroupArea>
<wx:GroupArea ID="gaToDoList" runat="server" Title="To-do lists">
  <wx:Button ID="btnToDoList" runat="server" ButtonText="Move-in exceptions" ClickRuleId="OnClickToDoList" />
</wx:GroupArea>
<wx:GroupArea ID="gaTaskStep" runat="server" Title="Task steps">
  <wx:Button ID="btnTaskStep" runat="server" ButtonText="Finalize move-in task step" ClickRuleId="OnClickTaskStep" />
</wx:GroupArea>
<wx:GroupArea ID="gaReturned" runat="server" Title="Handed back">
  <wx:Label ID="lblReturned" runat="server" />
</wx:GroupArea>
</form>
</body>
</html>
