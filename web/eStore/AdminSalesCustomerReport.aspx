<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.SalesCustomerReportPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Import Namespace="eStore.Helpers" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<div class="breadcrumbs"><a href="/eStore/AdminSalesSummary.aspx"><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CommerceReportsLink %>" /></a></div>
<h2 class="moduletitle"><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CommerceReportCustomerReportHeading %>" /></h2>
<portal:mojoGridView ID="grdCustomers" runat="server" AutoGenerateColumns="false" CssClass="customerreport">
<Columns>
    <asp:BoundField DataField="Name" HeaderText="<%$ Resources:eStoreResources, CommerceReportCustomerHeading %>" />
    <asp:BoundField DataField="Email" HeaderText="<%$ Resources:eStoreResources, CartOrderInfoCustomerEmailLabel %>" />
    <asp:TemplateField HeaderText="<%$ Resources:eStoreResources, SalesLabel %>"><ItemTemplate><%# StoreHelper.FormatPrice(Eval("Sales").ToString(), currencyCulture) %></ItemTemplate></asp:TemplateField>
</Columns>
</portal:mojoGridView>
</asp:Content>
