<%@ Control Language="C#" CodeBehind="MoveInAccountModifyException.ascx.cs" Inherits="Welririx.Billing.MoveInAccountModifyException" %>
<wx:GroupArea ID="gaModifyAccountException" runat="server" Title="Exception"></wx:GroupArea>
