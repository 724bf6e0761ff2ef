<%@ Page Language="C#" CodeBehind="ManageCancelMoveInAccount.aspx.cs" Inherits="Welririx.Billing.ManageCancelMoveInAccount" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Cancel Move-In Account</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSpacer" runat="server" ButtonText="&nbsp;" ClickRuleId="" Enabled="false" />
  <wx:Button ID="btnCancel" runat="server" ButtonText="Close" ClickRuleId="OnClickCancelMoveInClose" />
  <wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickCancelMoveInClose" />
</wx:NavigationBar>
<wx:GroupArea ID="gaCancelAccount" runat="server" Title="Cancel Move-In Account">
<wx:TextTemplate ID="ttServiceAddress" runat="server" Text="{0} {1}"><wx:Label ID="lblServiceAddress1" runat="server" Text="Service address:" /><wx:Label ID="lblServiceAddress2" runat="server" Text="" /></wx:TextTemplate>
<wx:TextTemplate ID="ttMoveInDate" runat="server" Text="{0} {1}"><wx:Label ID="lblMoveInDate1" runat="server" Text="" /><wx:Label ID="lblMoveInDate2" runat="server" Text="" /></wx:TextTemplate>
</wx:GroupArea>
<wx:UserControlContainer ID="uccMoveInException" runat="server" />
<wx:UserControlContainer ID="uccCancelServices" runat="server" />
<wx:GroupArea ID="gaMoveInOwner" runat="server" Title=""></wx:GroupArea>
</form>
</body>
</html>
