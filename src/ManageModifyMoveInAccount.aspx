<%@ Page Language="C#" CodeBehind="ManageModifyMoveInAccount.aspx.cs" Inherits="Welririx.Billing.ManageModifyMoveInAccount" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Modify Move-In Account</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSpacer" runat="server" ButtonText="&nbsp;" ClickRuleId="" Enabled="false" />
  <wx:Button ID="btnCancel" runat="server" ButtonText="Close" ClickRuleId="OnClickModifyMoveInDoneException" />
  <wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickModifyMoveInDone" />
</wx:NavigationBar>
<wx:GroupArea ID="gaModifyAccount" runat="server" Title="Modify Move-In Account">
<wx:TextTemplate ID="ttServiceAddress" runat="server" Text="{0} {1}"><wx:Label ID="lblServiceAddress1" runat="server" Text="Service address:" /><wx:Label ID="lblServiceAddress2" runat="server" Text="" /></wx:TextTemplate>
<wx:TextTemplate ID="ttMoveInDate" runat="server" Text="{0} {1}"><wx:Label ID="lblMoveInDate1" runat="server" Text="" /><wx:Label ID="lblMoveInDate2" runat="server" Text="" /></wx:TextTemplate>
</wx:GroupArea>
<wx:UserControlContainer ID="uccMoveInException" runat="server" />
<wx:UserControlContainer ID="uccModifyMoveInDate" runat="server" />
<wx:UserControlContainer ID="uccModifyConfigurableSection1" runat="server" />
<wx:UserControlContainer ID="uccModifyConfigurableSection2" runat="server" />
<wx:GroupArea ID="gaMoveInOwner" runat="server" Title=""></wx:GroupArea>
</form>
</body>
</html>
