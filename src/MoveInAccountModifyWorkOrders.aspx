<%@ Page Language="C#" CodeBehind="MoveInAccountModifyWorkOrders.aspx.cs" Inherits="Welririx.Billing.MoveInAccountModifyWorkOrders" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Orders</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSpacer" runat="server" ButtonText="&nbsp;" ClickRuleId="" Enabled="false" />
  <wx:Button ID="btnClose" runat="server" ButtonText="Close" ClickRuleId="OnClickCancelConfirmation" />
</wx:NavigationBar>
<wx:GroupArea ID="gaModifyWorkOrders" runat="server" Title="Work Orders">
<wx:Grid ID="gdModifyWorkOrders" runat="server" ComponentId="WorkOrders">
  <wx:GridColumn ID="gcWorkOrderNumber" runat="server" Title="Work Order #" Property="WorkOrderNumber" />
  <wx:GridColumn ID="gcActivity" runat="server" Title="Activity" Property="Activity" />
  <wx:GridColumn ID="gcAssetType" runat="server" Title="Asset Type" Property="AssetType" />
  <wx:GridColumn ID="gcAssetID" runat="server" Title="Asset ID" Property="Asset" />
  <wx:GridColumn ID="gcAssignedTo" runat="server" Title="Assigned To" Property="AssignedTo" />
  <wx:GridColumn ID="gcScheduled" runat="server" Title="Scheduled" Property="ScheduledDateTime" Format="Date" />
  <wx:GridColumn ID="gcCompleted" runat="server" Title="Completed" Property="CompletedDateTime" Format="Date" />
</wx:Grid>
</wx:GroupArea>
</form>
</body>
</html>
