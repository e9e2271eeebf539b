<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminProductEditPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mpe" Namespace="mojoPortal.Web.Editor" Assembly="mojoPortal" %>
<%@ Register TagPrefix="NeatUpload" Namespace="Brettle.Web.NeatUpload" Assembly="Brettle.Web.NeatUpload" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server" CssClass="panelwrapper admin">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlProduct" runat="server" CssClass="panelwrapper">
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<asp:Panel ID="pnlMain" runat="server">
<ul class="tabs"><li><asp:Literal ID="litContentTab" runat="server" /></li> <li><a href="#<%= tabMeta.ClientID %>"><%= Resources.eStoreResources.MetaDataTab %></a></li></ul>
<div id="tabContent">
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel1" runat="server" AssociatedControlID="txtName" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductNameLabel %>" />
        <asp:TextBox ID="txtName" runat="server" CssClass="widetextbox" MaxLength="255" />
        <asp:RequiredFieldValidator ID="reqName" runat="server" ControlToValidate="txtName" ValidationGroup="Product" Display="Dynamic" Text="*" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lblCategory" runat="server" AssociatedControlID="lbCategory" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductCategories %>" />
        <asp:UpdatePanel ID="upCategorySelect" runat="server" UpdateMode="Conditional"><ContentTemplate>
        <asp:ListBox ID="lbCategory" runat="server" SelectionMode="Multiple" Rows="8" AutoPostBack="true" />
        </ContentTemplate></asp:UpdatePanel></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel4" runat="server" AssociatedControlID="txtPrice" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductPriceLabel %>" />
        <asp:TextBox ID="txtPrice" runat="server" Columns="12" /> <asp:Literal ID="ltrPriceCurrency" runat="server" />
        <asp:RequiredFieldValidator ID="reqPrice" runat="server" ControlToValidate="txtPrice" ValidationGroup="Product" Display="Dynamic" Text="*" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel5" runat="server" AssociatedControlID="txtQuantity" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductQuantityLabel %>" />
        <asp:TextBox ID="txtQuantity" runat="server" Columns="8" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel8" runat="server" AssociatedControlID="txtSortRank1" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, PrimarySortRankLabel %>" />
        <asp:TextBox ID="txtSortRank1" runat="server" Columns="8" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel9" runat="server" AssociatedControlID="txtSortRank2" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, SecondarySortRankLabel %>" />
        <asp:TextBox ID="txtSortRank2" runat="server" Columns="8" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel7" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductCurrentImageLabel %>" />
        <asp:UpdatePanel ID="updImgDel" runat="server" UpdateMode="Conditional"><ContentTemplate>
        <div id="divImage" runat="server"><asp:Image ID="imgView" runat="server" Width="160" />
            <asp:ImageButton ID="btnDeleteImg" runat="server" CausesValidation="false" AlternateText="<%$ Resources:eStoreResources, DeleteImageAltText %>" /></div>
        </ContentTemplate></asp:UpdatePanel></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabelImage" runat="server" AssociatedControlID="nuImageUrl" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, FileUploadLabel %>" />
        <NeatUpload:InputFile ID="nuImageUrl" runat="server" />
        <NeatUpload:ProgressBar ID="progressBar" runat="server">...</NeatUpload:ProgressBar>
        <asp:Label ID="lblImageUrlError" runat="server" CssClass="txterror" /></div>
    <div class="settingrow"><asp:Label ID="lblThemhinh" runat="server" CssClass="settinglabel" />
        <asp:UpdatePanel ID="updImageDes" runat="server" UpdateMode="Conditional"><ContentTemplate>
        <portal:mojoGridView ID="grImageDes" runat="server" AutoGenerateColumns="false" ShowHeader="false">
            <Columns><asp:TemplateField><ItemTemplate>
                <asp:Image runat="server" Width="80" ImageUrl='<%# "~/" + System.Configuration.ConfigurationManager.AppSettings["eStoreImagesFolder"] + Eval("ImageUrl") %>' />
                <asp:ImageButton ID="btnDeleteImgdes" runat="server" CommandName="DeleteItem" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" ImageUrl="~/Data/SiteImages/Icons/bin.png" AlternateText="<%$ Resources:eStoreResources, DeleteImageAltText %>" />
            </ItemTemplate></asp:TemplateField></Columns>
        </portal:mojoGridView>
        </ContentTemplate></asp:UpdatePanel>
        <asp:Literal ID="ltrDetailImageDescription" runat="server" />
        <NeatUpload:MultiFile ID="multiImage" runat="server" />
        <portal:mojoButton ID="btnAddMulti" runat="server" Visible="false" /></div>
    <asp:Panel ID="pnlTax" runat="server" CssClass="settingrow"><mp:SiteLabel ID="lblTaxClassGuid" runat="server" AssociatedControlID="ddTaxClassGuid" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductTaxClassLabel %>" />
        <asp:DropDownList ID="ddTaxClassGuid" runat="server" DataTextField="Title" DataValueField="Guid" /></asp:Panel>
    <div class="settingrow"><mp:SiteLabel ID="lblIsVisible" runat="server" AssociatedControlID="chkIsVisible" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductIsVisibleLabel %>" />
        <asp:CheckBox ID="chkIsVisible" runat="server" Checked="true" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lblIsSpecial" runat="server" AssociatedControlID="chkIsSpecial" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductIsSpecialLabel %>" />
        <asp:CheckBox ID="chkIsSpecial" runat="server" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel3" runat="server" AssociatedControlID="chkIsDonation" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductIsDonationLabel %>" />
        <asp:CheckBox ID="chkIsDonation" runat="server" /></div>
    <asp:UpdateProgress ID="updateProgress" runat="server" AssociatedUpdatePanelID="upProperty"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
    <asp:UpdatePanel ID="upProperty" runat="server" UpdateMode="Conditional"><ContentTemplate>
        <asp:Panel ID="pnlProperty" runat="server" CssClass="settingrow" />
    </ContentTemplate></asp:UpdatePanel>
    <div class="settingrow" style="clear: both;"><mp:SiteLabel ID="SiteLabel6" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ProductDescriptionLabel %>" />
        <mpe:EditorControl ID="edDescription" runat="server" /></div>
</div>
<div id="tabMeta" runat="server">
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel2" runat="server" AssociatedControlID="txtMetaDescription" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, MetaDescriptionLabel %>" />
        <asp:TextBox ID="txtMetaDescription" runat="server" CssClass="widetextbox" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel10" runat="server" AssociatedControlID="txtMetaKeywords" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, MetaKeywordsLabel %>" />
        <asp:TextBox ID="txtMetaKeywords" runat="server" CssClass="widetextbox" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lblAdditionalMetaTags" runat="server" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, MetaAdditionalLabel %>" />
        <portal:mojoHelpLink ID="MojoHelpLink25" runat="server" /></div>
    <asp:UpdatePanel ID="updMetaLinks" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <portal:mojoGridView ID="grdMetaLinks" runat="server" AutoGenerateColumns="false" DataKeyNames="Guid">
        <Columns>
            <asp:TemplateField><ItemTemplate>
                <asp:Button runat="server" CommandName="Edit" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridEditButton %>" />
                <asp:Button runat="server" CommandName="MoveUp" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridMoveUpButton %>" />
                <asp:Button runat="server" CommandName="MoveDown" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridMoveDownButton %>" />
            </ItemTemplate><EditItemTemplate></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><%# Server.HtmlEncode((string)Eval("Rel")) %></ItemTemplate><EditItemTemplate>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaRelLabel %> <asp:TextBox ID="txtRel" runat="server" Text='<%# Eval("Rel") %>' /></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaMetaHrefLabel %> <asp:TextBox ID="txtHref" runat="server" CssClass="widetextbox" Text='<%# Eval("Href") %>' /></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetHrefLangLabel %> <asp:TextBox ID="txtHrefLang" runat="server" Text='<%# Eval("HrefLang") %>' /></div>
                <asp:Button runat="server" CommandName="Update" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridUpdateButton %>" />
                <asp:Button runat="server" CommandName="Cancel" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridCancelButton %>" />
                <asp:Button ID="btnDeleteMetaLink" runat="server" CommandName="Delete" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridDeleteButton %>" />
            </EditItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><%# Server.HtmlEncode((string)Eval("Href")) %></ItemTemplate></asp:TemplateField>
        </Columns>
    </portal:mojoGridView>
    <asp:Button ID="btnAddMetaLink" runat="server" CausesValidation="false" Visible="false" />
    <asp:UpdateProgress ID="prgMetaLinks" runat="server" AssociatedUpdatePanelID="updMetaLinks"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
    </ContentTemplate></asp:UpdatePanel>
    <asp:UpdatePanel ID="upMeta" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <portal:mojoGridView ID="grdContentMeta" runat="server" AutoGenerateColumns="false" DataKeyNames="Guid">
        <Columns>
            <asp:TemplateField><ItemTemplate>
                <asp:Button runat="server" CommandName="Edit" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridEditButton %>" />
                <asp:Button runat="server" CommandName="MoveUp" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridMoveUpButton %>" />
                <asp:Button runat="server" CommandName="MoveDown" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridMoveDownButton %>" />
            </ItemTemplate><EditItemTemplate></EditItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><%# Server.HtmlEncode((string)Eval("Name")) %></ItemTemplate><EditItemTemplate>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaNameLabel %> <asp:TextBox ID="txtName" runat="server" Text='<%# Eval("Name") %>' /></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaSchemeLabel %> <asp:TextBox ID="txtScheme" runat="server" Text='<%# Eval("Scheme") %>' /></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaLangCodeLabel %> <asp:TextBox ID="txtLangCode" runat="server" Text='<%# Eval("LangCode") %>' /></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaDirLabel %> <asp:DropDownList ID="ddDirection" runat="server"><asp:ListItem Value="" Text="" /><asp:ListItem Value="ltr" Text="ltr" /><asp:ListItem Value="rtl" Text="rtl" /></asp:DropDownList></div>
                <div class="settingrow"><%= Resources.eStoreResources.ContentMetaMetaContentLabel %> <asp:TextBox ID="txtMetaContent" runat="server" CssClass="widetextbox" Text='<%# Eval("MetaContent") %>' /></div>
                <asp:Button runat="server" CommandName="Update" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridUpdateButton %>" />
                <asp:Button runat="server" CommandName="Cancel" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridCancelButton %>" />
                <asp:Button ID="btnDeleteMeta" runat="server" CommandName="Delete" CausesValidation="false" Text="<%$ Resources:eStoreResources, ContentMetaGridDeleteButton %>" />
            </EditItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><%# Server.HtmlEncode((string)Eval("MetaContent")) %></ItemTemplate></asp:TemplateField>
        </Columns>
    </portal:mojoGridView>
    <asp:Button ID="btnAddMeta" runat="server" CausesValidation="false" Visible="false" />
    <asp:UpdateProgress ID="prgMeta" runat="server" AssociatedUpdatePanelID="upMeta"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
    </ContentTemplate></asp:UpdatePanel>
</div>
<div class="settingrow">
    <asp:ValidationSummary ID="vSummary" runat="server" ValidationGroup="Product" />
    <portal:mojoLabel ID="lblError" runat="server" CssClass="txterror" />
    <portal:mojoButton ID="btnSave" runat="server" ValidationGroup="Product" />
    <portal:mojoButton ID="btnDelete" runat="server" CausesValidation="false" />
</div>
</asp:Panel>
<asp:Panel ID="pnlNoCategory" runat="server" Visible="false">
    <asp:Literal ID="ltrInfo" runat="server" /> <asp:HyperLink ID="hplAddCategory" runat="server" />
</asp:Panel>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
