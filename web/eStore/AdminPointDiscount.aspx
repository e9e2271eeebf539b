<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminPointDiscountPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlPointDiscount" runat="server" CssClass="panelwrapper admin">
<div class="breadcrumbs"><asp:HyperLink ID="lnkStoreMenu" runat="server" /> &gt; <asp:HyperLink ID="lnkCurrentPage" runat="server" /></div>
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server">
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<portal:mojoGridView ID="grdPointDiscount" runat="server" AutoGenerateColumns="false" DataKeyNames="Guid">
<Columns>
    <asp:BoundField DataField="Rank" />
    <asp:BoundField DataField="PointMin" />
    <asp:BoundField DataField="PointMax" />
    <asp:BoundField DataField="DiscountRate" />
    <asp:TemplateField>
        <ItemTemplate>
            <a href='<%# BuildPointDiscountQueryString(Eval("Guid").ToString()) %>'><img src='<%# ResolveUrl("~/Data/SiteImages/" + EditContentImage) %>' alt="Edit" /></a>
            <asp:ImageButton ID="ibtnDelete" runat="server" CommandName="DeleteItem" CommandArgument='<%# Eval("Guid") %>' ImageUrl='<%# "~/Data/SiteImages/" + DeleteLinkImage %>' AlternateText="Delete" />
        </ItemTemplate>
    </asp:TemplateField>
</Columns>
</portal:mojoGridView>
</ContentTemplate></asp:UpdatePanel>
<div class="settingrow"><mp:SiteLabel ID="slRank" runat="server" AssociatedControlID="txtRank" Text="<%$ Resources:eStoreResources, Rank %>" />
    <asp:TextBox ID="txtRank" runat="server" /><asp:RequiredFieldValidator ID="rfvRank" runat="server" ControlToValidate="txtRank" ErrorMessage="*" /></div>
<div class="settingrow"><mp:SiteLabel ID="slPointMin" runat="server" AssociatedControlID="txtPointMin" Text="<%$ Resources:eStoreResources, PointMin %>" />
    <asp:TextBox ID="txtPointMin" runat="server" /><asp:RequiredFieldValidator ID="rfvPointMin" runat="server" ControlToValidate="txtPointMin" ErrorMessage="*" /></div>
<div class="settingrow"><mp:SiteLabel ID="slPointMax" runat="server" AssociatedControlID="txtPointMax" Text="<%$ Resources:eStoreResources, PointMax %>" />
    <asp:TextBox ID="txtPointMax" runat="server" /><asp:RequiredFieldValidator ID="rfvPointMax" runat="server" ControlToValidate="txtPointMax" ErrorMessage="*" /></div>
<div class="settingrow"><mp:SiteLabel ID="slDiscountRate" runat="server" AssociatedControlID="txtDiscountRate" Text="<%$ Resources:eStoreResources, DiscountRate %>" />
    <asp:TextBox ID="txtDiscountRate" runat="server" /><asp:RequiredFieldValidator ID="rfvDiscountRate" runat="server" ControlToValidate="txtDiscountRate" ErrorMessage="*" /></div>
<asp:HyperLink ID="lnkAddNew" runat="server" Visible="false" />
<portal:mojoButton ID="btnAddNew" runat="server" CausesValidation="false" />
<portal:mojoButton ID="btnSave" runat="server" />
<portal:mojoButton ID="btnDelete" runat="server" CausesValidation="false" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
