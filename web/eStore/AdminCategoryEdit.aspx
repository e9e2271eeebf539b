<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.AdminCategoryEditPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server" CssClass="panelwrapper admin">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlProduct" runat="server" CssClass="panelwrapper">
<h2 class="moduletitle"><asp:Literal ID="ltrTitle" runat="server" /></h2>
<portal:mojoPanel ID="MojoPanel1" runat="server" CssClass="modulecontent">
<ul class="tabs"><li><asp:Literal ID="litContentTab" runat="server" /></li> <li><asp:Literal ID="litPropertyTab" runat="server" /></li></ul>
<div id="tabContent">
    <div class="settingrow"><mp:SiteLabel ID="lblName" runat="server" AssociatedControlID="txtName" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, CategoryName %>" />
        <asp:TextBox ID="txtName" runat="server" CssClass="widetextbox" />
        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic" Text="*" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lblOrderNumber" runat="server" AssociatedControlID="txtCategoryOrderNumber" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, OrderNumber %>" />
        <asp:TextBox ID="txtCategoryOrderNumber" runat="server" Columns="5" />
        <asp:RequiredFieldValidator ID="rfvOrderNumber" runat="server" ControlToValidate="txtCategoryOrderNumber" Display="Dynamic" Text="*" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lbShowInMenu" runat="server" AssociatedControlID="chkShowInMenu" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ShowInMenu %>" />
        <asp:CheckBox ID="chkShowInMenu" runat="server" Checked="true" /></div>
    <div class="settingrow"><mp:SiteLabel ID="lblCategoryParent" runat="server" AssociatedControlID="lbCategoryParent" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, eStoreCatParentLabel %>" />
        <asp:ListBox ID="lbCategoryParent" runat="server" Rows="10" />
        <asp:ImageButton ID="ibtnEdit" runat="server" CausesValidation="false" AlternateText="<%$ Resources:eStoreResources, EditImageAltText %>" />
        <asp:ImageButton ID="ibtnDelete" runat="server" CausesValidation="false" AlternateText="<%$ Resources:eStoreResources, DeleteImageAltText %>" /></div>
    <div class="settingrow"><mp:SiteLabel ID="SiteLabel1" runat="server" AssociatedControlID="lbCategoryRequire" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, eStoreCatRequireLabel %>" />
        <asp:ListBox ID="lbCategoryRequire" runat="server" Rows="10" /></div>
    <div class="settingrow"><portal:mojoButton ID="btnSave" runat="server" /> <portal:mojoButton ID="btnNew" runat="server" CausesValidation="false" /></div>
</div>
<div id="tabProperty" runat="server">
    <asp:UpdatePanel ID="updProperties" runat="server"><ContentTemplate>
    <portal:mojoGridView ID="gvItems" runat="server" AutoGenerateColumns="false" PageSize="10" CssClass="editgrid">
        <Columns>
            <asp:TemplateField><ItemTemplate>
                <asp:ImageButton runat="server" CommandName="EditItem" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" ImageUrl='<%# Path + "pencil.png" %>' AlternateText="<%$ Resources:eStoreResources, EditImageAltText %>" />
                <asp:ImageButton runat="server" CommandName="DeleteItem" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" ImageUrl='<%# Path + "bin.png" %>' AlternateText="<%$ Resources:eStoreResources, DeleteImageAltText %>" />
                <asp:LinkButton runat="server" CommandName="Up" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, Increase %>" />
                <asp:LinkButton runat="server" CommandName="Down" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false" Text="<%$ Resources:eStoreResources, Decrease %>" />
            </ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Property" />
            <asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="SwitchSearch" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false"><img src='<%# Path + ((bool)Eval("IsSearchable") ? "button-check.png" : "button-cross.png") %>' alt='<%# Eval("IsSearchable") %>' /></asp:LinkButton></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="SwitchDisplay" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false"><img src='<%# Path + ((bool)Eval("IsDisplayInListProduct") ? "button-check.png" : "button-cross.png") %>' alt='<%# Eval("IsDisplayInListProduct") %>' /></asp:LinkButton></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton runat="server" CommandName="SwitchGlobal" CommandArgument='<%# Eval("Guid") %>' CausesValidation="false"><img src='<%# Path + ((bool)Eval("IsGlobalProperty") ? "button-check.png" : "button-cross.png") %>' alt='<%# Eval("IsGlobalProperty") %>' /></asp:LinkButton></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Position" />
            <asp:BoundField DataField="PropertyType" />
            <asp:BoundField DataField="OrderNumber" />
        </Columns>
    </portal:mojoGridView>
    <div class="settingrow"><mp:SiteLabel ID="slProperty" runat="server" AssociatedControlID="txtProperty" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, NewPropertyLabel %>" />
        <asp:TextBox ID="txtProperty" runat="server" CssClass="widetextbox" />
        <asp:RequiredFieldValidator ID="rfvNewCategoryName" runat="server" ControlToValidate="txtProperty" ValidationGroup="Category" Display="Dynamic" Text="*" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slShowPropertyName" runat="server" AssociatedControlID="chkShowPropertyName" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, ShowPropertyName %>" />
        <asp:CheckBox ID="chkShowPropertyName" runat="server" Checked="true" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slUnit" runat="server" AssociatedControlID="txtUnit" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, NewUnitLabel %>" />
        <asp:TextBox ID="txtUnit" runat="server" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slOrderNumber" runat="server" AssociatedControlID="txtOrderNumber" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, OrderNumber %>" />
        <asp:TextBox ID="txtOrderNumber" runat="server" Columns="5" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slPropertyType" runat="server" AssociatedControlID="ddlPropertyType" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, PropertyType %>" />
        <asp:DropDownList ID="ddlPropertyType" runat="server"><asp:ListItem>TextBox</asp:ListItem><asp:ListItem>CheckBox</asp:ListItem><asp:ListItem>ComboBox</asp:ListItem></asp:DropDownList></div>
    <div class="settingrow"><mp:SiteLabel ID="slPropertyPosition" runat="server" AssociatedControlID="ddlPropertyPosition" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, PropertyPosition %>" />
        <asp:DropDownList ID="ddlPropertyPosition" runat="server"><asp:ListItem>Top Left</asp:ListItem><asp:ListItem>Top Right</asp:ListItem><asp:ListItem>Center</asp:ListItem><asp:ListItem>Bottom</asp:ListItem></asp:DropDownList></div>
    <div class="settingrow"><mp:SiteLabel ID="slPropertyDef" runat="server" AssociatedControlID="txtPropertyDef" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, PropertyDef %>" />
        <asp:TextBox ID="txtPropertyDef" runat="server" CssClass="widetextbox" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slPropertyCssClass" runat="server" AssociatedControlID="txtPropertyCssClass" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, PropertyCssClass %>" />
        <asp:TextBox ID="txtPropertyCssClass" runat="server" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slIsSearchable" runat="server" AssociatedControlID="chkIsSearchable" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, IsSearchable %>" />
        <asp:CheckBox ID="chkIsSearchable" runat="server" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slIsGlobalProperty" runat="server" AssociatedControlID="chkIsGlobalProperty" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, IsGlobalProperty %>" />
        <asp:CheckBox ID="chkIsGlobalProperty" runat="server" /></div>
    <div class="settingrow"><mp:SiteLabel ID="slIsDisplayInListProduct" runat="server" AssociatedControlID="chkIsDisplayInListProduct" CssClass="settinglabel" Text="<%$ Resources:eStoreResources, IsDisplayInListProduct %>" />
        <asp:CheckBox ID="chkIsDisplayInListProduct" runat="server" /></div>
    <div class="settingrow"><portal:mojoButton ID="btnSaveProperty" runat="server" ValidationGroup="Category" /></div>
    </ContentTemplate></asp:UpdatePanel>
</div>
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
