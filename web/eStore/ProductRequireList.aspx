<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/eStore/layout.Master" Inherits="eStore.UI.ProductRequireListPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnl1" runat="server" CssClass="estoremain">
    <portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <asp:Panel ID="pnlStore" runat="server">
            <mp:CornerRounderTop ID="CornerRounderTop1" runat="server" />
            <asp:Panel ID="pnlProductList" runat="server"><asp:PlaceHolder ID="placeHolder" runat="server" /></asp:Panel>
            <mp:CornerRounderBottom ID="CornerRounderBottom1" runat="server" />
        </asp:Panel>
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
