<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.SearchFilterCategory" %>
<input type="hidden" id="hiddenInput" runat="server" />
<asp:Panel ID="pnlProperty" runat="server" CssClass="filterproperty" />
