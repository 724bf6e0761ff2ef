<%@ Page Language="C#" CodeBehind="MoveInAccountInitialDepositConfirmation.aspx.cs" Inherits="Welririx.Billing.MoveInAccountInitialDepositConfirmation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Initial Deposit Charge Confirmation</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server"><wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickDoneButtonOnInitialDepositPage" /></wx:NavigationBar>
<wx:GroupArea ID="gaInitialDepositCharge" runat="server" Title="Initial Deposit Charge"></wx:GroupArea>
<wx:GroupArea ID="gaSuretyBond" runat="server" Title=""></wx:GroupArea>
</form>
</body>
</html>
