<%@ Page Language="C#" AutoEventWireup="false" CodeBehind="MoveInAccountConfirmation.aspx.cs" Inherits="Welririx.Billing.MoveInAccountConfirmation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move-In Confirmation</title></head>
<body>
<form id="form1" runat="server">
<wx:GroupArea ID="gaConfirmation" runat="server" Title="Confirmation"><wx:TextTemplate ID="ttConfirmationMessage" runat="server" Text="{0} {1}"><wx:Label ID="lblConfirmationPart1" runat="server" Text="" /><wx:Label ID="lblConfirmationPart2" runat="server" Text="" /></wx:TextTemplate></wx:GroupArea>
<wx:GroupArea ID="gaConfirmation2" runat="server" Title=""><wx:TextTemplate ID="ttConfirmationMessage2" runat="server" Text="{0}"><wx:Label ID="lblConfirmationMessage2" runat="server" Text="" /></wx:TextTemplate></wx:GroupArea>
<wx:GroupArea ID="gaConfirmation3" runat="server" Title=""></wx:GroupArea>
<wx:NavigationBar ID="NavigationBar1" runat="server" />
<wx:GroupArea ID="gaButtons" runat="server" Title=""><wx:Button ID="btContinue" runat="server" ButtonText="Continue" ClickRuleId="OnClickContinueConfirmation" /> <wx:Button ID="btCancel" runat="server" ButtonText="Cancel" ClickRuleId="OnClickCancelConfirmation" /></wx:GroupArea>
</form>
</body>
</html>
