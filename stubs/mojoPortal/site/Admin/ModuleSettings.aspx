<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="mojoPortal.Web.UI.Pages.ModuleSettingsPage" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
    <h2 class="moduletitle">Module settings: <asp:Literal ID="litModule" runat="server" /></h2>
    <div class="modulesettings">
        <asp:PlaceHolder ID="phSettings" runat="server" />
        <div class="settingrow">
            <asp:Button ID="btnSave" runat="server" Text="Save" />
            <asp:Button ID="btnDelete" runat="server" Text="Delete module" OnClientClick="return confirm('Delete this module and its content?');" />
            <asp:HyperLink ID="lnkBack" runat="server" Text="Back to the page" />
        </div>
    </div>
</asp:Content>
