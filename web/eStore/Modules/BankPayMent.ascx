<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.BankPayMent" %>
<%@ Import Namespace="eStore.Helpers" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<portal:ModulePanel ID="pnlContainer" runat="server" CssClass="bankpayment">
<portal:mojoPanel ID="mp1" runat="server">
<portal:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlWrapper" runat="server">
<portal:ModuleTitleControlCustom ID="TitleControl" runat="server" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<div class="step"><asp:Literal ID="litStep1" runat="server" /></div>
<div class="step"><asp:Literal ID="litStep2" runat="server" /></div>
<div class="settingrow"><asp:Label runat="server" AssociatedControlID="txtBusinessName" Text="<%$ Resources:eStoreResources, BusinessName %>" />
<asp:TextBox ID="txtBusinessName" runat="server" /></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel1" runat="server" AssociatedControlID="txtTaxCode" Text="<%$ Resources:eStoreResources, TaxCode %>" />
<asp:TextBox ID="txtTaxCode" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTaxCode" Display="Dynamic" ErrorMessage="*" /></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel2" runat="server" AssociatedControlID="txtBillAddress" Text="<%$ Resources:eStoreResources, BillAddress %>" />
<asp:TextBox ID="txtBillAddress" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtBillAddress" Display="Dynamic" ErrorMessage="<%$ Resources:eStoreResources, BillingAddressRequiredMessage %>" /></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel3" runat="server" AssociatedControlID="txtContactName" Text="<%$ Resources:eStoreResources, ContactName %>" />
<asp:TextBox ID="txtContactName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtContactName" Display="Dynamic" ErrorMessage="<%$ Resources:eStoreResources, CustomerNameRequireMessage %>" /></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel4" runat="server" AssociatedControlID="txtContactPhone" Text="<%$ Resources:eStoreResources, ContactPhone %>" />
<asp:TextBox ID="txtContactPhone" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtContactPhone" Display="Dynamic" ErrorMessage="<%$ Resources:eStoreResources, CustomerDayPhoneRequiredMessage %>" /></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel5" runat="server" Text="<%$ Resources:eStoreResources, CartItemsHeading %>" />
<asp:Repeater ID="rptCartItems" runat="server">
<HeaderTemplate><table class="cartgrid"><tr><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ProductName %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartQuantityHeading %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartPriceHeading %>" /></th></tr></HeaderTemplate>
<ItemTemplate><tr class="items"><td><%# HttpUtility.HtmlEncode(Eval("Name")) %></td><td><%# Eval("Quantity") %></td><td><%# StoreHelper.FormatPrice(Eval("Price").ToString(), currencyCulture) %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater></div>
<div class="settingrow"><portal:SiteLabel ID="SiteLabel6" runat="server" Text="<%$ Resources:eStoreResources, CartSubTotalLabel %>" />
<asp:Literal ID="litSubTotal" runat="server" /></div>
<div class="settingrow"><portal:SiteLabel ID="lblEmailBank" runat="server" AssociatedControlID="txtEmail" Text="<%$ Resources:eStoreResources, Email %>" />
<asp:TextBox ID="txtEmail" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtEmail" Display="Dynamic" ErrorMessage="<%$ Resources:eStoreResources, CustomerEmailRequiredMessage %>" />
<asp:RegularExpressionValidator ID="EmailRegex" runat="server" ControlToValidate="txtEmail" Display="Dynamic" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="<%$ Resources:eStoreResources, CustomerEmailRegexFailureMessage %>" /></div>
<div id="divBankPaying" runat="server" class="settingrow"><portal:SiteLabel ID="SiteLabel8" runat="server" AssociatedControlID="lstBankPaying" Text="<%$ Resources:eStoreResources, BankPaying %>" />
<asp:DropDownList ID="lstBankPaying" runat="server" /></div>
<div id="divDatePayment" runat="server" class="settingrow"><portal:SiteLabel ID="SiteLabel9" runat="server" Text="<%$ Resources:eStoreResources, DatePayment %>" />
<portal:DatePickerControl ID="datDatePayment" runat="server" /></div>
<div class="settingrow"><portal:mojoButton ID="btnBack" runat="server" Text="<%$ Resources:eStoreResources, BackButtonLabel %>" CausesValidation="false" />
<asp:Button ID="btnFeedBack" runat="server" Text="<%$ Resources:eStoreResources, FinishButtonLabel %>" />
<asp:Label ID="lblError" runat="server" CssClass="txterror" EnableViewState="false" /></div>
<div class="step"><asp:Literal ID="litStep3" runat="server" /></div>
<div id="divBankList" runat="server" class="banklist"><asp:Label ID="lblMainCompany" runat="server" />
<asp:Label ID="lblMainCompany2" runat="server" />
<asp:GridView ID="gvbanklist" runat="server" AutoGenerateColumns="false" ShowHeader="false">
<Columns><asp:BoundField DataField="Bank" /><asp:BoundField DataField="AccountNumber" /></Columns>
</asp:GridView>
<asp:Label ID="lblMainCompany3" runat="server" /></div>
</portal:mojoPanel>
</asp:Panel>
<portal:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</portal:ModulePanel>
