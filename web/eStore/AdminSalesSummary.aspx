<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.SalesSummaryPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="zgw" Namespace="ZedGraph.Web" Assembly="ZedGraph.Web" %>
<%@ Import Namespace="eStore.Helpers" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnl1" runat="server" CssClass="panelwrapper admin">
<div class="breadcrumbs"><asp:HyperLink ID="lnkThisPage" runat="server" /></div>
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server">
<p class="alltimerevenue"><asp:Literal ID="litAllTimeRevenue" runat="server" /></p>
<zgw:ZedGraphWeb ID="zgSales" runat="server" Width="500" Height="300" />
<portal:mojoGridView ID="grdSales" runat="server" AutoGenerateColumns="false" CssClass="salesbymonth">
<Columns>
    <asp:BoundField DataField="Y" />
    <asp:BoundField DataField="M" />
    <asp:TemplateField><ItemTemplate><%# StoreHelper.FormatPrice(Eval("Sales").ToString(), currencyCulture) %></ItemTemplate></asp:TemplateField>
</Columns>
</portal:mojoGridView>
<portal:mojoGridView ID="grdSalesByModule" runat="server" AutoGenerateColumns="false" CssClass="salesbymodule">
<Columns>
    <asp:BoundField DataField="ModuleTitle" />
    <asp:TemplateField><ItemTemplate><%# StoreHelper.FormatPrice(Eval("Sales").ToString(), currencyCulture) %></ItemTemplate></asp:TemplateField>
</Columns>
</portal:mojoGridView>
<portal:mojoGridView ID="grdTopCustomers" runat="server" AutoGenerateColumns="false" CssClass="topcustomers">
<Columns>
    <asp:TemplateField><ItemTemplate><asp:Literal runat="server" Visible='<%# CheckNameVisible(Eval("UserGuid")) %>' Text='<%# Server.HtmlEncode(Eval("Name").ToString()) %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="Email" />
    <asp:TemplateField><ItemTemplate><%# StoreHelper.FormatPrice(Eval("Sales").ToString(), currencyCulture) %></ItemTemplate></asp:TemplateField>
</Columns>
</portal:mojoGridView>
<asp:HyperLink ID="lnkAllItems" runat="server" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
