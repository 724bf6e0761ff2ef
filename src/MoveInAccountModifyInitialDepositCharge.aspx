<%@ Page Language="C#" CodeBehind="MoveInAccountModifyInitialDepositCharge.aspx.cs" Inherits="Welririx.Billing.MoveInAccountModifyInitialDepositCharge" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Modify Initial Deposit Charge</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server"><wx:Button ID="btnCalculate" runat="server" ButtonText="Calculate" ClickRuleId="OnClickCalculateButton" /> <wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickDoneButtonOnModifyInitialDepositPage" /></wx:NavigationBar>
<wx:GroupArea ID="gaInitialDepositCharge" runat="server" Title="Modify Initial Deposit Charge"></wx:GroupArea>
</form>
</body>
</html>
