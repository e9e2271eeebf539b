<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.ProductListCarousel" %>
<%@ Import Namespace="eStore.Helpers" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:UpdatePanel ID="upItems" runat="server"><ContentTemplate>
<portal:Carousel ID="carousel" runat="server" CssClass="mainscroll">
<ul id="uljcarousel" runat="server">
<asp:ListView ID="lvItems" runat="server">
<LayoutTemplate><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></LayoutTemplate>
<ItemTemplate><li><div class="productitem">
    <div class="name"><a href='<%# SiteRoot + Eval("Url") + "#a" %>'><%# Eval("Name") %></a></div>
    <div class="imagewrapper"><a href='<%# SiteRoot + Eval("Url") + "#a" %>'><img src='<%# ShowImage(Eval("ImageUrl")) %>' alt='<%# Eval("Name") %>' /></a></div>
    <div class="infowrapper">
        <div class="description"><%# FormatDescription((string)Eval("Description")) %></div>
        <%# BindPropertyInfo((Guid)Eval("Guid"), (int)Eval("CategoryID")) %>
        <div class="price"><%# FormatPriceLabel() %> <%# StoreHelper.FormatPrice(Convert.ToString(Eval("Price")), CurrencyCulture) %></div>
    </div>
</div></li></ItemTemplate>
</asp:ListView>
</ul>
</portal:Carousel>
<asp:Panel ID="pnlPager" runat="server" CssClass="pager">
    <mp:SiteLabel ID="lblPager" runat="server" Text="<%$ Resources:eStoreResources, LabelPager %>" />
    <asp:DataPager ID="dpItems" runat="server" PagedControlID="lvItems"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Panel>
<asp:Panel ID="pnlNoProduct" runat="server" CssClass="noproduct" Visible="false"><asp:Literal ID="ltrInfo" runat="server" /></asp:Panel>
</ContentTemplate></asp:UpdatePanel>
