<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.BankList" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="mp" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<mp:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlStoreManager" runat="server" CssClass="panelwrapper admin">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" Header="Bank accounts" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<asp:GridView ID="gvbanklist" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" CssClass="banklist"
    OnRowEditing="gvbanklist_RowEditing" OnRowCancelingEdit="gvbanklist_RowCancelling" OnRowUpdating="gvbanklist_RowUpdating"
    OnRowDeleting="gvbanklist_RowDeleting" OnRowCommand="gvbanklist_RowCommand">
<Columns>
    <asp:TemplateField HeaderText="ID">
        <ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' /></ItemTemplate>
        <EditItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' /></EditItemTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Account number">
        <ItemTemplate><%# Server.HtmlEncode((string)Eval("AccountNumber")) %></ItemTemplate>
        <EditItemTemplate><asp:TextBox ID="txtAccountNumber" runat="server" Text='<%# Eval("AccountNumber") %>' /></EditItemTemplate>
        <FooterTemplate><asp:TextBox ID="txtAccountNumberFooter" runat="server" /></FooterTemplate>
    </asp:TemplateField>
    <asp:TemplateField HeaderText="Bank">
        <ItemTemplate><%# Server.HtmlEncode((string)Eval("Bank")) %></ItemTemplate>
        <EditItemTemplate><asp:TextBox ID="txtBank" runat="server" Text='<%# Eval("Bank") %>' /></EditItemTemplate>
        <FooterTemplate><asp:TextBox ID="txtBankFooter" runat="server" /></FooterTemplate>
    </asp:TemplateField>
    <asp:TemplateField>
        <ItemTemplate>
            <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" Text="Edit" />
            <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete?');" />
        </ItemTemplate>
        <EditItemTemplate>
            <asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" Text="Update" />
            <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" Text="Cancel" />
        </EditItemTemplate>
        <FooterTemplate><asp:LinkButton ID="lnkInsert" runat="server" CommandName="Insert" Text="Insert" /></FooterTemplate>
    </asp:TemplateField>
</Columns>
<EmptyDataTemplate>
    <asp:TextBox ID="txtAccountNumberFooter" runat="server" /> <asp:TextBox ID="txtBankFooter" runat="server" />
    <asp:LinkButton ID="lnkInsert" runat="server" CommandName="Insert" Text="Insert" />
</EmptyDataTemplate>
</asp:GridView>
<asp:Button ID="btnAddNew" runat="server" Text="Add" />
</portal:mojoPanel>
</asp:Panel>
<mp:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>
