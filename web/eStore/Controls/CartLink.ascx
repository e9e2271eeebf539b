<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.Controls.CartLink" %>
<asp:HyperLink ID="lnkCart" runat="server" CssClass="cartlink" />
