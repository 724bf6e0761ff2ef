<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Search</title></head>
<body>
<form id="form1" runat="server">
<wx:Grid ID="gdSearch" runat="server" />
</form>
</body>
</html>
