<%@ Control Language="C#" CodeBehind="MoveInAccountModifyServices.ascx.cs" Inherits="Welririx.Billing.MoveInAccountModifyServices" %>
<wx:GroupArea ID="gaModifyServicesHeading" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaModifyServices" runat="server" Title=""></wx:GroupArea>
