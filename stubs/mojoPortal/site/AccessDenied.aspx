<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="mojoPortal.Web.UI.Pages.AccessDeniedPage" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
    <h2 class="moduletitle">Access denied</h2>
    <p class="accessdenied">You are not allowed to see this page. <a href="/Secure/Login.aspx">Sign in</a> with another account or go back to the <a href="/">home page</a>.</p>
</asp:Content>
