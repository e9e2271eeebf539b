<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.ProductListViewStateControl" %>
<%@ Import Namespace="eStore.Helpers" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<div class="productlist">
<asp:Panel ID="pnlProducts" runat="server">
    <asp:Panel ID="pnlBreadcrumb" runat="server" CssClass="breadcrumbs"><asp:Literal ID="ltrBreadcrumb" runat="server" /></asp:Panel>
    <div class="navi"><asp:UpdatePanel ID="upSort" runat="server"><ContentTemplate>
            <span class="pagesize"><asp:Literal ID="ltrPageSize" runat="server" /> <asp:DropDownList ID="ddlPageSize" runat="server" CssClass="ddlpagesize" AutoPostBack="true" /></span>
            <span class="sort"><mp:SiteLabel ID="slSort" runat="server" Text="<%$ Resources:eStoreResources, eStoreSort %>" /> <asp:DropDownList ID="ddlSort" runat="server" CssClass="ddlsort" AutoPostBack="true" /></span>
            <span class="viewmode"><asp:Literal ID="ltrViewMode" runat="server" /></span>
            <span class="itemscount"><asp:Literal ID="ltrItemsCount" runat="server" /></span>
        <asp:UpdateProgress ID="updateProgressSort" runat="server" AssociatedUpdatePanelID="upSort"><ProgressTemplate><div class="updateprogress"></div></ProgressTemplate></asp:UpdateProgress>
    </ContentTemplate></asp:UpdatePanel></div>
    <div class="items gridmode"><asp:UpdatePanel ID="upItems" runat="server" UpdateMode="Conditional"><ContentTemplate>
        <asp:Panel ID="pnlPagerTop" runat="server" CssClass="pager"><mp:CutePager ID="cpItemsTop" runat="server" /></asp:Panel>
        <asp:Repeater ID="rptItems" runat="server"><ItemTemplate>
            <div class="productitem" title="<%# GetPropertyInfo(Eval("Guid"), Eval("Name"), Eval("Price")) %>">
                <div class="name"><a href='<%# SiteRoot + Eval("Url") + "#a" %>'><%# Eval("Name") %></a></div>
                <div class="imagewrapper"><a href='<%# SiteRoot + Eval("Url") + "#a" %>'><img src='<%# ShowImage(Eval("ImageUrl")) %>' alt='<%# Eval("Name") %>' /></a></div>
                <div class="infowrapper">
                    <div class="description"><%# FormatDescription((string)Eval("Description")) %></div>
                    <%# BindPropertyInfo((Guid)Eval("Guid"), (int)Eval("CategoryID")) %>
                    <div class="price"><%# FormatPriceLabel() %> <%# StoreHelper.FormatPrice(Convert.ToString(Eval("Price")), CurrencyCulture) %></div>
                </div>
            </div>
        </ItemTemplate></asp:Repeater>
        <asp:Panel ID="pnlPager" runat="server" CssClass="pager"><mp:CutePager ID="cpItems" runat="server" /></asp:Panel>
    </ContentTemplate></asp:UpdatePanel></div>
    <asp:UpdateProgress ID="updateProgress" runat="server" AssociatedUpdatePanelID="upItems"><ProgressTemplate><div class="updateprogress"></div></ProgressTemplate></asp:UpdateProgress>
</asp:Panel>
<asp:Panel ID="pnlNoProduct" runat="server" CssClass="noproduct" Visible="false"><asp:Literal ID="ltrInfo" runat="server" /></asp:Panel>
</div>
