<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.ProductList" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<div class="productlist">
<div class="hiddenvalue"></div>
<asp:Panel ID="pnlProducts" runat="server">
    <asp:Panel ID="pnlBreadcrumb" runat="server" CssClass="breadcrumbs"><asp:Literal ID="ltrBreadcrumb" runat="server" /></asp:Panel>
    <div class="navi">
        <span class="pagesize"><asp:Literal ID="ltrPageSize" runat="server" /> <asp:DropDownList ID="ddlPageSize" runat="server" CssClass="ddlpagesize" /></span>
        <span class="sort"><mp:SiteLabel ID="slSort" runat="server" Text="<%$ Resources:eStoreResources, eStoreSort %>" /> <asp:DropDownList ID="ddlSort" runat="server" CssClass="ddlsort" /></span>
        <span class="viewmode"><asp:Literal ID="ltrViewMode" runat="server" /></span>
        <span class="itemscount"><asp:Literal ID="ltrItemsCount" runat="server" /></span>
    </div>
    <div class="items gridmode"></div>
    <asp:Panel ID="pnlNoProduct" runat="server" CssClass="noproduct hideme"><asp:Literal ID="ltrInfo" runat="server" /></asp:Panel>
    <div class="pager"></div>
</asp:Panel>
</div>
