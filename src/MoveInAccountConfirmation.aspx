<%@ Page Language="C#" CodeBehind="MoveInAccountConfirmation.aspx.cs" Inherits="Welririx.Billing.MoveInAccountConfirmation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move In Account - Confirmation</title></head>
<body>
<form id="form1" runat="server">
<wx:NavigationBar ID="NavigationBar1" runat="server" />
<wx:GroupArea ID="gaConfirmation" runat="server" Title="Confirmation">
<wx:TextTemplate ID="ttConfirmationMessage" runat="server" Text="{0} {1} {2} {3} {4}"><wx:Label ID="lblConfirmationPart1" runat="server" Text="Your new account will be at" /><wx:Label ID="lblConfirmationPart2" runat="server" Text="" /><wx:Label ID="lblOn" runat="server" Text="on" /><wx:Label ID="lblConfirmationDate" runat="server" Text="" /><wx:Label ID="lblChangeLink" runat="server" Text="Change" InfoViewer="OnClickChangeMoveInDate" /></wx:TextTemplate>
</wx:GroupArea>
<wx:GroupArea ID="gaConfirmation2" runat="server" Title=""><wx:TextTemplate ID="ttConfirmationMessage2" runat="server" Text="" /></wx:GroupArea>
<wx:GroupArea ID="gaConfirmation3" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaButtons" runat="server" Title=""><wx:Button ID="btContinue" runat="server" ButtonText="Continue" ClickRuleId="OnSaveMoveInAccount" /> <wx:Button ID="btCancel" runat="server" ButtonText="Cancel" ClickRuleId="OnClickCancelConfirmation" /></wx:GroupArea>
</form>
</body>
</html>
