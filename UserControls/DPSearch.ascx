<%@ Control Language="C#" AutoEventWireup="true" CodeFile="DPSearch.ascx.cs" Inherits="UserControls_DPSearch" %>
<span class="tdCaption">Walk-in DP Id</span> <asp:TextBox ID="txtDP" runat="server" CssClass="txtboxSizeNormal" MaxLength="120" ToolTip="DPID-DP name"></asp:TextBox>
