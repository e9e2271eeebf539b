<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminProductPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="Telerik.Web.UI" %>
<%@ Register TagPrefix="estore" Namespace="eStore.UI" Assembly="eStore" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server" CssClass="panelwrapper admin">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlProduct" runat="server" CssClass="panelwrapper">
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<telerik:RadAjaxManager ID="RadAjaxManager1" runat="server" />
<telerik:RadAjaxLoadingPanel ID="RadAjaxLoadingPanel1" runat="server" />
<telerik:RadGrid ID="RadGrid1" runat="server" AllowPaging="true" PageSize="15" AllowFilteringByColumn="true" CssClass="editgrid">
    <MasterTableView DataKeyNames="Guid">
        <CommandItemTemplate><asp:LinkButton runat="server" CommandName="InitInsert" Text="<%$ Resources:eStoreResources, AddProduct %>" /></CommandItemTemplate>
        <Columns>
            <telerik:GridTemplateColumn><ItemTemplate>
                <asp:ImageButton runat="server" CommandName="Edit" ImageUrl='<%# EditContentImage %>' AlternateText="<%$ Resources:eStoreResources, ProductEditButton %>" />
                <asp:ImageButton runat="server" CommandName="Delete" ImageUrl='<%# DeleteLinkImage %>' AlternateText="<%$ Resources:eStoreResources, ProductDeleteButton %>" Visible='<%# !(bool)Eval("IsDeleted") %>' />
                <asp:LinkButton runat="server" CommandName="RestoreItem" Text="<%$ Resources:eStoreResources, ProductRestoreButton %>" Visible='<%# Eval("IsDeleted") %>' />
            </ItemTemplate></telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn HeaderText="<%$ Resources:eStoreResources, ProductName %>"><ItemTemplate><%# Server.HtmlEncode((string)Eval("Name")) %></ItemTemplate></telerik:GridTemplateColumn>
            <estore:RadCustomCategoryFilter HeaderText="<%$ Resources:eStoreResources, ProductCategory %>" DataField="CategoryID"><ItemTemplate><%# GetCategoryName(Eval("CategoryID")) %></ItemTemplate></estore:RadCustomCategoryFilter>
            <telerik:GridTemplateColumn HeaderText="<%$ Resources:eStoreResources, ProductPrice %>"><ItemTemplate><%# Eval("Price") %></ItemTemplate></telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn HeaderText="<%$ Resources:eStoreResources, ProductIsVisibleLabel %>"><ItemTemplate><asp:LinkButton ID="lnkVisible" runat="server" CommandName="ToggleVisible" CommandArgument='<%# Eval("Guid") %>' Text='<%# FormatBoolValue(Eval("IsVisible")) %>' /></ItemTemplate></telerik:GridTemplateColumn>
            <telerik:GridTemplateColumn HeaderText="<%$ Resources:eStoreResources, ProductIsSpecialLabel %>"><ItemTemplate><asp:LinkButton ID="lnkSpecial" runat="server" CommandName="ToggleSpecial" CommandArgument='<%# Eval("Guid") %>' Text='<%# FormatBoolValue(Eval("IsSpecial")) %>' /></ItemTemplate></telerik:GridTemplateColumn>
        </Columns>
    </MasterTableView>
</telerik:RadGrid>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
