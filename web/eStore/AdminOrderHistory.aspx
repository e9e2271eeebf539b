<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminOrderHistoryPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="estore" TagName="OrderStatusSetting" Src="~/eStore/Controls/OrderStatusSetting.ascx" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlCart" runat="server" CssClass="panelwrapper admin">
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server">
<portal:mojoGridView ID="grdOrders" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="orderhistory">
<Columns>
    <asp:TemplateField>
        <ItemTemplate><asp:CheckBox ID="ckbdelete" runat="server" relorder='<%# Eval("OrderGuid") %>' reluser='<%# Eval("UserGuid") %>' relstatus='<%# Eval("StatusGuid") %>' /></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField>
        <ItemTemplate>
            <a href='<%# string.Format(detailUrlFormat, Eval("OrderGuid")) %>'>Detail</a>
            <asp:ImageButton ID="ibtnDelete" runat="server" CommandName="DeleteItem" CommandArgument='<%# Eval("OrderGuid") %>' rel='<%# Eval("UserGuid") %>' ImageUrl='<%# "~/" + iconSetPath + "bin.png" %>' AlternateText="Delete" />
        </ItemTemplate>
    </asp:TemplateField>
    <asp:BoundField DataField="CustomerFirstName" SortExpression="0" />
    <asp:BoundField DataField="CustomerEmail" />
    <asp:TemplateField>
        <ItemTemplate><%# eStore.Helpers.StoreHelper.FormatPrice(Eval("OrderTotal").ToString(), currencyCulture) %></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField SortExpression="1">
        <ItemTemplate><%# ((DateTime)Eval("Completed")).AddHours(timeOffset) %></ItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField SortExpression="2">
        <ItemTemplate>
            <estore:OrderStatusSetting ID="orderStatusControl" runat="server" />
            <asp:ImageButton ID="ibtnUpdate" runat="server" CommandName="UpdateStatus" rel='<%# Eval("OrderGuid") %>' relindex='<%# Container.DataItemIndex %>' ImageUrl='<%# "~/" + iconSetPath + "button-check.png" %>' AlternateText="Update" />
        </ItemTemplate>
    </asp:TemplateField>
</Columns>
</portal:mojoGridView>
<portal:mojoCutePager ID="pgrOrders" runat="server" />
<portal:mojoButton ID="btnDelete" runat="server" Text="Delete the checked orders" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
