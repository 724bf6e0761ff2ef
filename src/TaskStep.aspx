<%@ Page Language="C#" Inherits="Welririx.UI.Web.TaskStepPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Task Step</title></head>
<body>
<form id="form1" runat="server">
<wx:UserControlContainer ID="uccTask" runat="server" />
<wx:GroupArea ID="gaTaskConfiguration" runat="server" Title="Task configuration">
  Configuration page: <wx:Label ID="lblTaskConfigPageName" runat="server" /><br />
  Configuration: <wx:Label ID="lblTaskConfig" runat="server" />
</wx:GroupArea>
</form>
</body>
</html>
