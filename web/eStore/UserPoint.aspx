<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/eStore/layout.Master" Inherits="eStore.UI.UserPointPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlStoreManager" runat="server" CssClass="userpoint">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<h3><asp:Literal ID="ltrTitle" runat="server" /></h3>
<asp:Panel ID="pnlPointSystem" runat="server" CssClass="pointsystem">
<asp:Panel ID="pnlUserPoint" runat="server"><asp:Literal ID="ltrUserPoint" runat="server" /></asp:Panel>
<asp:Panel ID="pnlUserRank" runat="server"><asp:Literal ID="ltrUserRank" runat="server" /></asp:Panel>
<asp:Panel ID="pnlUserDiscount" runat="server"><asp:Literal ID="ltrUserDiscount" runat="server" /></asp:Panel>
</asp:Panel>
<h4><asp:Label ID="lblPointSystem" runat="server" /></h4>
<portal:mojoGridView ID="grdPointDiscount" runat="server" AutoGenerateColumns="false" CssClass="pointdiscountgrid">
<Columns>
<asp:BoundField DataField="Rank" />
<asp:BoundField DataField="PointMin" />
<asp:BoundField DataField="PointMax" />
<asp:BoundField DataField="DiscountRate" />
</Columns>
</portal:mojoGridView>
<h4><asp:Label ID="lblUserOrder" runat="server" /></h4>
<portal:mojoGridView ID="grdOrders" runat="server" AutoGenerateColumns="false" CssClass="ordergrid">
<Columns>
<asp:TemplateField><ItemTemplate><a href='<%# FormatOrderLink(Eval("OrderGuid")) %>'><%# FormatDateTime(Eval("Completed"), TimeZone, TimeOffset) %></a></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><%# GetOrderStatus(Convert.ToString(Eval("StatusGuid"))) %></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="OrderTotal" DataFormatString="{0:N0}" />
<asp:TemplateField><ItemTemplate><%# ShowPoint(Eval("OrderTotal")) %></ItemTemplate></asp:TemplateField>
</Columns>
</portal:mojoGridView>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
