<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.eStoreLoaderModule" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<portal:ModulePanel ID="pnlContainer" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server" CssClass="estoremain">
    <portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <asp:Panel ID="pnlStore" runat="server">
            <mp:CornerRounderTop ID="CornerRounderTop1" runat="server" />
            <asp:PlaceHolder ID="placeHolder" runat="server" />
            <mp:CornerRounderBottom ID="CornerRounderBottom1" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlStoreClosed" runat="server" CssClass="storeclosed" Visible="false"><asp:Literal ID="litStoredClosed" runat="server" /></asp:Panel>
        <asp:Panel ID="pnlMoreLink" runat="server" CssClass="morelink"><asp:HyperLink ID="hplViewAllLink" runat="server" /></asp:Panel>
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
