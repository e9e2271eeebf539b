<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.ProductListCarouselTab" %>
<ul class="tabs"><asp:Literal ID="itemtab" runat="server" /></ul>
<asp:PlaceHolder ID="plhitem" runat="server" />
