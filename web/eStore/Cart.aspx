<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.CartPage" %>
<%@ Import Namespace="eStore.Helpers" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<h2 class="moduletitle"><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartHeader %>" /></h2>
<asp:Repeater ID="rptCartItems" runat="server">
<HeaderTemplate><table class="cartgrid"><tr><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ProductName %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartQuantityHeading %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartPriceHeading %>" /></th></tr></HeaderTemplate>
<ItemTemplate><tr class="items"><td><%# HttpUtility.HtmlEncode(Eval("Name")) %></td><td><%# Eval("Quantity") %></td><td><%# StoreHelper.FormatPrice(Eval("Price").ToString(), currencyCulture) %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<p class="subtotal"><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartSubTotalLabel %>" />: <asp:Literal ID="litSubTotal" runat="server" /></p>
<asp:HyperLink ID="lnkCheckout" runat="server" CssClass="checkoutlink" Text="<%$ Resources:eStoreResources, ProceedToCheckout %>" />
</asp:Content>
