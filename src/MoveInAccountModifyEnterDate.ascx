<%@ Control Language="C#" CodeBehind="MoveInAccountModifyEnterDate.ascx.cs" Inherits="Welririx.Billing.MoveInAccountModifyEnterDate" %>
<wx:GroupArea ID="gaModifyMoveInDate" runat="server" Title="Move-In Date">New move-in date <wx:EditBox ID="ebModifyMoveInDate" runat="server" Format="Date" /> <wx:Label ID="lblModifyMoveInDate" runat="server" Text="" /></wx:GroupArea>
