<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminDashboardPage" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<div class="panelwrapper admin">
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<ul class="simplelist">
    <li><asp:HyperLink ID="lnkCategories" runat="server" Text="<%$ Resources:eStoreResources, CategoryAdministrationLink %>" /></li>
    <li><asp:HyperLink ID="lnkProducts" runat="server" Text="<%$ Resources:eStoreResources, ProductAdministrationLink %>" /></li>
    <li><asp:HyperLink ID="lnkPointDiscount" runat="server" Text="<%$ Resources:eStoreResources, PointDiscountAdminLink %>" /></li>
    <li><asp:HyperLink ID="lnkResetPoint" runat="server" Text="Reset points" /></li>
    <li><asp:HyperLink ID="lnkOrderHistory" runat="server" Text="<%$ Resources:eStoreResources, OrderHistoryAdminLink %>" /></li>
    <li><asp:HyperLink ID="lnkBankList" runat="server" Text="Bank accounts" /></li>
    <li><asp:HyperLink ID="lnkSales" runat="server" Text="<%$ Resources:eStoreResources, SalesOverviewReportHeading %>" /></li>
</ul>
</div>
</asp:Content>
