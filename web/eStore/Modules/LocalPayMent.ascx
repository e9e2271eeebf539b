<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.LocalPayMent" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="localpayment">
<portal:mojoPanel ID="mp1" runat="server">
<portal:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server">
<portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<p><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ConfirmOrderHeading %>" /></p>
<portal:mojoButton ID="btnBack" runat="server" Text="<%$ Resources:eStoreResources, BackButtonLabel %>" CausesValidation="false" />
<asp:Button ID="btnFeedBack" runat="server" Text="<%$ Resources:eStoreResources, FinishButtonLabel %>" />
</portal:mojoPanel>
</asp:Panel>
<portal:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
