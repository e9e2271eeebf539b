<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="mojoPortal.Web.UI.Pages.DeleteSitePage" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
    <h2 class="moduletitle">Delete site</h2>
    <p>Deletes the content that the site's features keep for this site.</p>
    <asp:Button ID="btnDeleteSite" runat="server" Text="Delete site" OnClientClick="return confirm('Delete the site\'s content?');" />
    <asp:Label ID="lblResult" runat="server" EnableViewState="false" />
</asp:Content>
