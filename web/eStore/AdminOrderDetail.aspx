<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.OrderDetailPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlOrderDetail" runat="server" CssClass="panelwrapper orderdetail">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<asp:Literal ID="ltrInfo" runat="server" />
<div id="orderindfo" runat="server" class="orderinfo">
    <h3><asp:Literal ID="litOrderHeader" runat="server" /></h3>
    <div><mp:SiteLabel ID="SiteLabel3" runat="server" Text="Order no." /> <asp:Label ID="lblOrderId" runat="server" /></div>
    <div><mp:SiteLabel ID="SiteLabel2" runat="server" Text="Date" /> <asp:Literal ID="litOrderDate" runat="server" /></div>
    <asp:Panel ID="pnlSubTotal" runat="server"><mp:SiteLabel ID="SiteLabel1" runat="server" Text="Subtotal" /> <asp:Literal ID="litSubTotal" runat="server" /></asp:Panel>
    <asp:Panel ID="pnlDiscount" runat="server"><mp:SiteLabel ID="SiteLabel11" runat="server" Text="Discount" /> <asp:Literal ID="litDiscount" runat="server" /></asp:Panel>
    <asp:Panel ID="pnlShippingTotal" runat="server"><mp:SiteLabel ID="SiteLabel5" runat="server" Text="Shipping" /> <asp:Literal ID="litShippingTotal" runat="server" /></asp:Panel>
    <asp:Panel ID="pnlTaxTotal" runat="server"><mp:SiteLabel ID="SiteLabel6" runat="server" Text="Tax" /> <asp:Literal ID="litTaxTotal" runat="server" /></asp:Panel>
    <asp:Panel ID="pnlOrderTotal" runat="server"><mp:SiteLabel ID="SiteLabel7" runat="server" Text="Total" /> <asp:Literal ID="litOrderTotal" runat="server" /></asp:Panel>
    <div><asp:Literal ID="litPaymentMethod" runat="server" /></div>
    <div><mp:SiteLabel ID="SiteLabel4" runat="server" Text="Status" /> <asp:Literal ID="ltrOrderStatus" runat="server" /></div>
    <asp:Panel ID="pnlPointSystem" runat="server">
        <asp:Panel ID="pnlUserPoint" runat="server"><asp:Literal ID="ltrUserPoint" runat="server" /></asp:Panel>
        <asp:Panel ID="pnlUserRank" runat="server"><asp:Literal ID="ltrUserRank" runat="server" /></asp:Panel>
        <asp:Panel ID="pnlUserDiscount" runat="server"><asp:Literal ID="ltrUserDiscount" runat="server" /></asp:Panel>
    </asp:Panel>
    <asp:Literal ID="litPaymentPending" runat="server" />
</div>
<asp:Panel ID="pnlCartItems" runat="server">
    <h3><asp:Literal ID="litItemsHeader" runat="server" /></h3>
    <table class="cartgrid">
    <asp:Repeater ID="rptProducts" runat="server">
        <ItemTemplate>
            <tr class="items"><td><%# Eval("Name") %></td><td><%# Eval("Quantity") %></td>
            <td><%# eStore.Helpers.StoreHelper.FormatPrice(Eval("ProductPrice").ToString(), currencyCulture) %></td>
            <td><%# eStore.Helpers.StoreHelper.FormatPrice(Eval("Total").ToString(), currencyCulture) %></td></tr>
            <asp:Repeater ID="rptProducts" runat="server">
                <ItemTemplate><tr><td colspan="4"><a href='<%# Eval("Url") %>'><%# Eval("Name") %></a></td></tr></ItemTemplate>
            </asp:Repeater>
        </ItemTemplate>
    </asp:Repeater>
    </table>
</asp:Panel>
<mp:SiteLabel ID="lblMustSignInToDownload" runat="server" Visible="false" />
<asp:Panel ID="pnlDownloadItems" runat="server" Visible="false">
    <h3><asp:Literal ID="litDownloadItemsHeader" runat="server" /></h3>
    <asp:Repeater ID="rptDownloadItems" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlCustomer" runat="server" Visible="false">
<asp:Panel ID="pnlBillingAddress" runat="server">
    <h3><asp:Literal ID="litBillingHeader" runat="server" /></h3>
    <div><mp:SiteLabel ID="lblCustomerName" runat="server" Text="Name" /> <asp:Literal ID="litBillingName" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerCompany" runat="server" Text="Company" /> <asp:Literal ID="litBillingCompany" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerAddressLine1" runat="server" Text="Address" /> <asp:Literal ID="litBillingAddress1" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerAddressLine2" runat="server" Text="" /> <asp:Literal ID="litBillingAddress2" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerEmail" runat="server" Text="Email" /> <asp:Literal ID="litBillingEmail" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerTelephoneDay" runat="server" Text="Telephone" /> <asp:Literal ID="litBillingTelephoneDay" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerCity" runat="server" Text="City" /> <asp:Literal ID="litBillingCity" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerState" runat="server" Text="State" /> <asp:Literal ID="litBillingState" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerPostalCode" runat="server" Text="Postal code" /> <asp:Literal ID="litBillingPostalCode" runat="server" /></div>
    <div><mp:SiteLabel ID="lblCustomerCountry" runat="server" Text="Country" /> <asp:Literal ID="litBillingCountry" runat="server" /></div>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="pnlNganLuong" runat="server" Visible="false"><a id="NL" href="#">Thanh toán an toàn qua Ngân Lượng</a></asp:Panel>
<asp:Panel ID="pnlBaoKim" runat="server" Visible="false"><a id="BK" href="#">Thanh toán an toàn qua Bảo Kim</a></asp:Panel>
<portal:mojoButton ID="btnFinish" runat="server" />
<portal:mojoButton ID="btnPrint" runat="server" OnClientClick="window.print(); return false;" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
