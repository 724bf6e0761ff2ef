<%@ Page Language="C#" CodeBehind="MoveInAccountModifyInitialDepositCharge.aspx.cs" Inherits="Welririx.Billing.MoveInAccountModifyInitialDepositCharge" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Modify Initial Deposit Charge</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server"><wx:Button ID="btnCalculate" runat="server" ButtonText="Calculate" ClickRuleId="OnClickCalculateButton" /> <wx:Button ID="btnDone" runat="server" ButtonText="Done" ClickRuleId="OnClickDoneButtonOnModifyInitialDepositPage" /></wx:NavigationBar>
<wx:GroupArea ID="gaModifyInitialDepositCharge" runat="server" Title="Modify Initial Deposit Charge"><div>Average usage <wx:EditBox ID="ebAverageUsage" runat="server" Format="Numeric" ComponentId="DepositCharge" Property="Value" /> <wx:DropDownBox ID="ddAverageUsageUOM" runat="server" ComponentId="DepositCharge" Property="UnitOfMeasure" /></div><div>Quantity <wx:EditBox ID="ebQuantity" runat="server" Format="Numeric" ComponentId="DepositCharge" Property="Quantity" /></div><div>Subtotal <wx:EditBox ID="ebSubtotal" runat="server" Format="Numeric" Enabled="false" ComponentId="DepositCharge" Property="Subtotal" /></div><div>Amount <wx:EditBox ID="ebAmount" runat="server" Format="Numeric" Enabled="false" ComponentId="DepositCharge" Property="Amount" /></div></wx:GroupArea>
</form>
</body>
</html>
