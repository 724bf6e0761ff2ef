<%@ Page Language="C#" Inherits="Welririx.UI.Web.RecordViewerPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Record</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server" />
<wx:Label ID="lblRecord" runat="server" />
</form>
</body>
</html>
