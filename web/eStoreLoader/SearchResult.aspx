<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" AutoEventWireup="false" Inherits="eStore.UI.SearchResultPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="estore" TagName="SearchResult" Src="~/eStoreLoader/Controls/SearchResult.ascx" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="estoresearchresult">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server">
    <portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <asp:Panel ID="pnlButton" runat="server" DefaultButton="btnSearch" CssClass="settingrow">
            <mp:WatermarkTextBox ID="txtSearchInput" runat="server" />
            <portal:mojoButton ID="btnSearch" runat="server" />
        </asp:Panel>
        <estore:SearchResult ID="searchResult" runat="server" />
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
</asp:Content>
