<%@ Page Language="C#" MasterPageFile="~/App_MasterPages/layout.Master" AutoEventWireup="false" Inherits="eStore.UI.EmailToFriendPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlStoreManager" runat="server" CssClass="estoredetail emailtofriend">
    <portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
    <portal:mojoPanel ID="MojoPanel1" runat="server">
        <fieldset>
            <legend><asp:Literal ID="ltrProductInfo" runat="server" /></legend>
            <asp:Panel ID="pnlShowImage" runat="server" CssClass="image">
                <asp:Image ID="imgProduct" runat="server" />
            </asp:Panel>
            <asp:Panel ID="pnlProductDialog" runat="server" CssClass="imagedetail" Style="display: none">
                <asp:Image ID="imgProductDialog" runat="server" />
            </asp:Panel>
            <asp:Panel ID="pnlPropertyTopLeft" runat="server" CssClass="propertytopleft">
                <div class="settingrow">
                    <mp:SiteLabel ID="slblName" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductNameLabel %>" />
                    <asp:Label ID="lblName" runat="server" CssClass="productname" />
                </div>
                <div class="settingrow">
                    <mp:SiteLabel ID="SiteLabel1" runat="server" CssClass="settinglabel" Visible="false" Text="<%$ Resources:eStoreResources, ProductCode %>" />
                    <asp:Label ID="lblCode" runat="server" Visible="false" />
                </div>
            </asp:Panel>
            <asp:Panel ID="pnlPropertyTopRight" runat="server" CssClass="propertytopright">
                <div class="settingrow">
                    <mp:SiteLabel ID="slblCategory" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductCategory %>" />
                    <asp:Label ID="lblCategory" runat="server" />
                </div>
                <div class="settingrow">
                    <mp:SiteLabel ID="slblPrice" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductPrice %>" />
                    <asp:Literal ID="ltrPrice" runat="server" />
                </div>
                <div class="settingrow">
                    <mp:SiteLabel ID="slStatus" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductStatus %>" />
                    <asp:Label ID="lblStatus" runat="server" />
                </div>
            </asp:Panel>
        </fieldset>
        <fieldset>
            <legend><asp:Literal ID="ltrEmailPlace" runat="server" /></legend>
            <div class="settingrow">
                <asp:Literal ID="ltrEmailTo" runat="server" />
                <asp:TextBox ID="txtEmailTo" runat="server" Columns="60" />
            </div>
            <div class="settingrow">
                <asp:Literal ID="ltrMessage" runat="server" />
                <asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="6" Columns="60" />
            </div>
            <div class="settingrow">
                <asp:Literal ID="ltrCaptcha" runat="server" />
                <mp:CaptchaControl ID="captcha" runat="server" />
            </div>
            <div class="settingrow">
                <portal:mojoButton ID="btnSendNow" runat="server" />
            </div>
        </fieldset>
    </portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
