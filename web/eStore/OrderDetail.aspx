<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.OrderDetailPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlOrderDetail" runat="server" CssClass="orderdetail">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<asp:Literal ID="ltrInfo" runat="server" />
<div id="orderindfo" runat="server" class="orderinfo">
<h3><asp:Literal ID="litOrderHeader" runat="server" /></h3>
<div class="settingrow"><mp:SiteLabel ID="SiteLabel3" runat="server" Text="<%$ Resources:eStoreResources, OrderIdLabel %>" />: <asp:Label ID="lblOrderId" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="SiteLabel2" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailOrderDateLabel %>" />: <asp:Literal ID="litOrderDate" runat="server" /></div>
<asp:Panel ID="pnlSubTotal" runat="server" CssClass="settingrow"><mp:SiteLabel ID="SiteLabel1" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailSubTotalLabel %>" />: <asp:Literal ID="litSubTotal" runat="server" /></asp:Panel>
<asp:Panel ID="pnlDiscount" runat="server" CssClass="settingrow"><mp:SiteLabel ID="SiteLabel11" runat="server" Text="<%$ Resources:eStoreResources, CartDiscountTotalLabel %>" />: <asp:Literal ID="litDiscount" runat="server" /></asp:Panel>
<asp:Panel ID="pnlShippingTotal" runat="server" CssClass="settingrow"><mp:SiteLabel ID="SiteLabel5" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailShippingTotalLabel %>" />: <asp:Literal ID="litShippingTotal" runat="server" /></asp:Panel>
<asp:Panel ID="pnlTaxTotal" runat="server" CssClass="settingrow"><mp:SiteLabel ID="SiteLabel6" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailTaxTotalLabel %>" />: <asp:Literal ID="litTaxTotal" runat="server" /></asp:Panel>
<asp:Panel ID="pnlOrderTotal" runat="server" CssClass="settingrow"><mp:SiteLabel ID="SiteLabel7" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailOrderTotalLabel %>" />: <asp:Literal ID="litOrderTotal" runat="server" /></asp:Panel>
<div class="settingrow"><mp:SiteLabel ID="SiteLabel8" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailPaymentMethodLabel %>" />: <asp:Literal ID="litPaymentMethod" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="SiteLabel4" runat="server" Text="<%$ Resources:eStoreResources, OrderDetailOrderStatusLabel %>" />: <asp:Literal ID="ltrOrderStatus" runat="server" /></div>
</div>
<asp:Panel ID="pnlCartItems" runat="server">
<h3><asp:Literal ID="litItemsHeader" runat="server" /></h3>
<asp:Repeater ID="rptProducts" runat="server">
<HeaderTemplate><table class="cartgrid"><tr><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ProductName %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartPriceHeading %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartQuantityHeading %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartTotalLabel %>" /></th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr class="items">
<td><%# Eval("Name") %></td>
<td><%# Eval("ProductPrice", "{0:N0}") %></td>
<td><%# Eval("Quantity") %></td>
<td><%# Eval("Total", "{0:N0}") %></td>
<td><asp:Repeater ID="rptProducts" runat="server"><ItemTemplate><a href='<%# SiteRoot + Eval("Url") %>'><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ProductDetailLink %>" /></a></ItemTemplate></asp:Repeater></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:Panel>
<asp:Panel ID="pnlPointSystem" runat="server" CssClass="pointsystem">
<asp:Panel ID="pnlUserPoint" runat="server"><asp:Literal ID="ltrUserPoint" runat="server" /></asp:Panel>
<asp:Panel ID="pnlUserRank" runat="server"><asp:Literal ID="ltrUserRank" runat="server" /></asp:Panel>
<asp:Panel ID="pnlUserDiscount" runat="server"><asp:Literal ID="ltrUserDiscount" runat="server" /></asp:Panel>
</asp:Panel>
<p><asp:Literal ID="litPaymentPending" runat="server" /></p>
<asp:Panel ID="pnlDownloadItems" runat="server" Visible="false">
<h3><asp:Literal ID="litDownloadItemsHeader" runat="server" /></h3>
<mp:SiteLabel ID="lblMustSignInToDownload" runat="server" Text="<%$ Resources:eStoreResources, MustSignInToDownload %>" />
<asp:Repeater ID="rptDownloadItems" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlCustomer" runat="server" Visible="false">
<asp:Panel ID="pnlBillingAddress" runat="server">
<h3><asp:Literal ID="litBillingHeader" runat="server" /></h3>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerName" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoCustomerNameLabel %>" />: <asp:Literal ID="litBillingName" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerCompany" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingCompanyLabel %>" />: <asp:Literal ID="litBillingCompany" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerAddressLine1" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingAddress1Label %>" />: <asp:Literal ID="litBillingAddress1" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerAddressLine2" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingAddress2Label %>" />: <asp:Literal ID="litBillingAddress2" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerEmail" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoCustomerEmailLabel %>" />: <asp:Literal ID="litBillingEmail" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerTelephoneDay" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoCustomerTelephoneLabel %>" />: <asp:Literal ID="litBillingTelephoneDay" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerCity" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingCityLabel %>" />: <asp:Literal ID="litBillingCity" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerState" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingStateLabel %>" />: <asp:Literal ID="litBillingState" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerPostalCode" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingPostalCodeLabel %>" />: <asp:Literal ID="litBillingPostalCode" runat="server" /></div>
<div class="settingrow"><mp:SiteLabel ID="lblCustomerCountry" runat="server" Text="<%$ Resources:eStoreResources, CartOrderInfoBillingCountryLabel %>" />: <asp:Literal ID="litBillingCountry" runat="server" /></div>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="pnlNganLuong" runat="server" Visible="false"><a id="NL" href="#">Thanh toán an toàn qua Ngân Lượng</a></asp:Panel>
<asp:Panel ID="pnlBaoKim" runat="server" Visible="false"><a id="BK" href="#">Thanh toán an toàn qua Bảo Kim</a></asp:Panel>
<div class="settingrow">
<portal:mojoButton ID="btnFinish" runat="server" />
<portal:mojoButton ID="btnPrint" runat="server" OnClientClick="window.print(); return false;" />
</div>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
