<%@ Control Language="C#" AutoEventWireup="true" CodeFile="ClientIdSearch.ascx.cs" Inherits="UserControls_ClientIdSearch" %>
<asp:Panel ID="pnlClientIdSearch" runat="server">
    <asp:Label ID="lblGroupId" runat="server" Text="Group Id" CssClass="lblCaption"></asp:Label>
    <asp:DropDownList ID="ddlGroupId" runat="server" CssClass="ddlSizeNormal"></asp:DropDownList>
    <asp:Label ID="lblClientId" runat="server" Text="Client Id" CssClass="lblCaption"></asp:Label>
    <asp:TextBox ID="txtClientId" runat="server" CssClass="txtboxSizeNormal" MaxLength="20"></asp:TextBox>
</asp:Panel>
