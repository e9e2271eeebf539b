<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.SearchResult" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<div class="searchresult">
<asp:UpdatePanel ID="upSort" runat="server">
<ContentTemplate>
    <div class="sort">
        <mp:SiteLabel ID="slSort" runat="server" AssociatedControlID="ddlSort" Text="<%$ Resources:eStoreResources, eStoreSort %>" />
        <asp:DropDownList ID="ddlSort" runat="server" AutoPostBack="true" />
    </div>
</ContentTemplate>
</asp:UpdatePanel>
<asp:UpdatePanel ID="upItems" runat="server" UpdateMode="Conditional">
<ContentTemplate>
    <div class="productlist">
    <asp:Repeater ID="rptItems" runat="server">
        <ItemTemplate>
            <div class="item">
                <div class="imagewrapper"><a href='<%# SiteRoot + Eval("Url") %>'><img src='<%# ShowImage(Eval("ImageUrl")) %>' alt='<%# Server.HtmlEncode((string)Eval("Name")) %>' /></a></div>
                <div class="name"><a href='<%# SiteRoot + Eval("Url") %>'><%# Server.HtmlEncode((string)Eval("Name")) %></a></div>
                <div class="price"><span class="settinglabel"><%# FormatPriceLabel() %></span> <span class="discountprice"><%# Eval("Price", "{0:C}") %></span></div>
                <%# BindPropertyInfo((Guid)Eval("Guid"), (int)Eval("CategoryID")) %>
                <div class="description"><%# FormatDescription((string)Eval("Description")) %></div>
            </div>
        </ItemTemplate>
    </asp:Repeater>
    </div>
    <asp:Panel ID="pnlPager" runat="server" CssClass="pager">
        <mp:CutePager ID="cpItems" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnlNoProduct" runat="server" Visible="false" CssClass="noproduct">
        <asp:Literal ID="ltrInfo" runat="server" />
    </asp:Panel>
</ContentTemplate>
<Triggers><asp:AsyncPostBackTrigger ControlID="ddlSort" EventName="SelectedIndexChanged" /></Triggers>
</asp:UpdatePanel>
</div>
