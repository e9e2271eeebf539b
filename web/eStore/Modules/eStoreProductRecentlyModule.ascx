<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.eStoreProductRecentlyModule" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<portal:ModulePanel ID="pnlContainer" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server" CssClass="estorerecently">
    <portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <asp:PlaceHolder ID="placeHolder" runat="server" />
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
