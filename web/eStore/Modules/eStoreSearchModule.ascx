<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.eStoreSearchModule" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="estoresearch">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server">
    <portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
    <asp:Panel ID="pnlSearchPlace" runat="server" DefaultButton="btnSearch">
        <asp:UpdatePanel ID="updatePanel" runat="server">
        <ContentTemplate>
        <asp:Panel ID="pnlSearchBrimeTo" runat="server">
            <div class="settingrow">
                <mp:SiteLabel ID="lblKeySearch" runat="server" AssociatedControlID="txtKeySearch" Text="<%$ Resources:eStoreResources, LabelKeySearch %>" />
                <mp:WatermarkTextBox ID="txtKeySearch" runat="server" Watermark="<%$ Resources:eStoreResources, InputSearchKey %>" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="lblProductCategories" runat="server" AssociatedControlID="ddlProductCategories" Text="<%$ Resources:eStoreResources, ProductCategories %>" />
                <asp:DropDownList ID="ddlProductCategories" runat="server" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="lblProductCost" runat="server" AssociatedControlID="ddlProductCost" Text="<%$ Resources:eStoreResources, ProductCost %>" />
                <asp:DropDownList ID="ddlProductCost" runat="server">
                    <asp:ListItem Value="0" Text="<%$ Resources:eStoreResources, SearchAll %>" />
                    <asp:ListItem Value="1" Text="1,000 - 100,000" />
                    <asp:ListItem Value="2" Text="100,000 - 500,000" />
                    <asp:ListItem Value="3" Text="500,000 - 1,000,000" />
                    <asp:ListItem Value="4" Text="1,000,000 - 5,000,000" />
                    <asp:ListItem Value="5" Text="5,000,000 - 10,000,000" />
                    <asp:ListItem Value="6" Text="10,000,000 - 20,000,000" />
                    <asp:ListItem Value="7" Text="20,000,000 - 650,000,000" />
                </asp:DropDownList>
            </div>
        </asp:Panel>
        <asp:Panel ID="pnlMoreSearch" runat="server">
            <asp:Panel ID="pnlModules" runat="server" CssClass="settingrow">
                <mp:SiteLabel ID="siteLabel1" runat="server" AssociatedControlID="ddlModules" Text="<%$ Resources:eStoreResources, ChooseModule %>" />
                <asp:DropDownList ID="ddlModules" runat="server" AutoPostBack="true" />
            </asp:Panel>
            <div class="settingrow">
                <mp:SiteLabel ID="siteLabel2" runat="server" AssociatedControlID="ddlCategories" Text="<%$ Resources:eStoreResources, ChooseCategories %>" />
                <asp:DropDownList ID="ddlCategories" runat="server" />
            </div>
            <div class="settingrow">
                <mp:SiteLabel ID="siteLabel3" runat="server" AssociatedControlID="ddlSearchType" Text="<%$ Resources:eStoreResources, ChooseSearchType %>" />
                <asp:DropDownList ID="ddlSearchType" runat="server" />
            </div>
            <asp:Panel ID="pnlProperties" runat="server" />
        </asp:Panel>
        </ContentTemplate>
        </asp:UpdatePanel>
        <div class="settingrow"><portal:mojoButton ID="btnSearch" runat="server" /></div>
    </asp:Panel>
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
