<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="mojoPortal.Web.UI.Pages.LoginPage" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
    <h2 class="moduletitle">Sign in</h2>
    <asp:Panel ID="pnlLogin" runat="server" DefaultButton="btnLogin" CssClass="loginform">
        <div class="settingrow"><label for="<%= txtEmail.ClientID %>">E-mail</label> <asp:TextBox ID="txtEmail" runat="server" Columns="40" /></div>
        <div class="settingrow"><label for="<%= txtPassword.ClientID %>">Password</label> <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" Columns="40" /></div>
        <div class="settingrow"><asp:Button ID="btnLogin" runat="server" Text="Sign in" /> <asp:Label ID="lblError" runat="server" CssClass="txterror" EnableViewState="false" /></div>
    </asp:Panel>
</asp:Content>
