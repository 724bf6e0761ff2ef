<%@ Page Language="C#" Inherits="Welririx.UI.Web.ToDoListPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>To-Do List</title></head>
<body>
<form id="form1" runat="server">
<wx:GroupArea ID="gaCommands" runat="server" Title="Commands" />
<wx:GroupArea ID="gaToDoList" runat="server" Title="To-do list" />
</form>
</body>
</html>
