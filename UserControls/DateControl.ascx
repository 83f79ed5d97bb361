<%@ Control Language="C#" AutoEventWireup="true" CodeFile="DateControl.ascx.cs" Inherits="UserControls_DateControl" %>
<asp:TextBox ID="txtDate" runat="server" CssClass="txtboxSizeNormal" MaxLength="10" ToolTip="dd-MM-yyyy"></asp:TextBox>
