<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Move In Date</title></head>
<body>
<form id="form1" runat="server">
<wx:GroupArea ID="gaChangeMoveInDate" runat="server" Title="Change Move In Date"><div>Move-in date <wx:EditBox ID="ebNewMoveInDate" runat="server" Format="Date" ComponentId="Account" Property="MoveInDate" /></div></wx:GroupArea>
<wx:NavigationBar ID="NavigationBar1" runat="server"><wx:Button ID="btnSave" runat="server" ButtonText="Save" ClickRuleId="OnClickSaveChangeMoveInDate" /></wx:NavigationBar>
</form>
</body>
</html>
