<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminResetPointPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlPointDiscount" runat="server" CssClass="panelwrapper admin">
<h2 class="moduletitle">Reset points</h2>
<portal:mojoPanel ID="MojoPanel1" runat="server">
<p>Sets every customer's points to zero.</p>
<asp:Button ID="btnResetPoint" runat="server" Text="Reset points" OnClientClick="return confirm('Reset all points to zero?');" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
