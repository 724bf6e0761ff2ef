<%@ Control Language="C#" CodeBehind="MoveInAccountGroupArea.ascx.cs" Inherits="Welririx.Billing.MoveInAccountGroupArea" %>
<wx:GroupArea ID="gaMoveInOwner2" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaMoveInOwner3" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaMoveInOwner4" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaMoveInOwner5" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaMoveInOwner6" runat="server" Title=""></wx:GroupArea>
<wx:GroupArea ID="gaMoveInOwner7" runat="server" Title=""></wx:GroupArea>
