namespace eStore.UI
{
    public partial class BankPayMent
    {
        protected mojoPortal.Web.UI.ModulePanel pnlContainer;
        protected mojoPortal.Web.UI.mojoPanel mp1;
        protected mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected System.Web.UI.WebControls.Panel pnlWrapper;
        protected mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
        protected mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected System.Web.UI.WebControls.Literal litStep1;
        protected System.Web.UI.WebControls.Literal litStep2;
        protected System.Web.UI.WebControls.TextBox txtBusinessName;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel1;
        protected System.Web.UI.WebControls.TextBox txtTaxCode;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel2;
        protected System.Web.UI.WebControls.TextBox txtBillAddress;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel3;
        protected System.Web.UI.WebControls.TextBox txtContactName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel4;
        protected System.Web.UI.WebControls.TextBox txtContactPhone;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel5;
        protected System.Web.UI.WebControls.Repeater rptCartItems;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel6;
        protected System.Web.UI.WebControls.Literal litSubTotal;
        protected mojoPortal.Web.Controls.SiteLabel lblEmailBank;
        protected System.Web.UI.WebControls.TextBox txtEmail;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected System.Web.UI.WebControls.RegularExpressionValidator EmailRegex;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divBankPaying;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel8;
        protected System.Web.UI.WebControls.DropDownList lstBankPaying;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divDatePayment;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel9;
        protected mojoPortal.Web.Controls.DatePickerControl datDatePayment;
        protected mojoPortal.Web.UI.mojoButton btnBack;
        protected System.Web.UI.WebControls.Button btnFeedBack;
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.WebControls.Literal litStep3;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divBankList;
        protected System.Web.UI.WebControls.Label lblMainCompany;
        protected System.Web.UI.WebControls.Label lblMainCompany2;
        protected System.Web.UI.WebControls.GridView gvbanklist;
        protected System.Web.UI.WebControls.Label lblMainCompany3;
        protected mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}
