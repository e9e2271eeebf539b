<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.eStoreCartModule" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="estore" TagName="CartLink" Src="~/eStore/Controls/CartLink.ascx" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="estorecart">
<portal:mojoPanel ID="mp1" runat="server">
<portal:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server">
<portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<estore:CartLink ID="lnkCart" runat="server" />
</portal:mojoPanel>
</asp:Panel>
<portal:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
