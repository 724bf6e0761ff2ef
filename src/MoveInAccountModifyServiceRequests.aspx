<%@ Page Language="C#" CodeBehind="MoveInAccountModifyServiceRequests.aspx.cs" Inherits="Welririx.Billing.MoveInAccountModifyServiceRequests" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Service Requests</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server">
  <wx:Button ID="btnSpacer" runat="server" ButtonText="&nbsp;" ClickRuleId="" Enabled="false" />
  <wx:Button ID="btnClose" runat="server" ButtonText="Close" ClickRuleId="OnClickCancelConfirmation" />
</wx:NavigationBar>
<wx:GroupArea ID="gaModifyServiceRequests" runat="server" Title="Service Requests">
<wx:Grid ID="gdModifyServiceRequests" runat="server" ComponentId="ServiceRequests">
  <wx:GridColumn ID="gcServiceRequestNumber" runat="server" Title="Request #" Property="ServiceRequestNumber" />
  <wx:GridColumn ID="gcRequestType" runat="server" Title="Request Type" Property="RequestType" />
  <wx:GridColumn ID="gcAssetType" runat="server" Title="Asset Type" Property="AssetType" />
  <wx:GridColumn ID="gcAssetID" runat="server" Title="Asset ID" Property="Asset" />
  <wx:GridColumn ID="gcAssignedTo" runat="server" Title="Assigned To" Property="AssignedTo" />
  <wx:GridColumn ID="gcScheduled" runat="server" Title="Scheduled" Property="ScheduledStartDateTime" Format="Date" />
  <wx:GridColumn ID="gcResolved" runat="server" Title="Resolved" Property="ResolvedDateTime" Format="Date" />
</wx:Grid>
</wx:GroupArea>
</form>
</body>
</html>
