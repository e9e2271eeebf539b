<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.ProductRecently" %>
<div class="productrecently"><asp:Literal ID="ltrRecent" runat="server" /></div>
