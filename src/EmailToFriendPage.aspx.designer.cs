namespace eStore.UI
{
    public partial class EmailToFriendPage
    {
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlStoreManager;
        protected global::mojoPortal.Web.UI.ModuleTitleControlCustom moduleTitle;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Literal ltrProductInfo;
        protected global::System.Web.UI.WebControls.Panel pnlShowImage;
        protected global::System.Web.UI.WebControls.Image imgProduct;
        protected global::System.Web.UI.WebControls.Panel pnlProductDialog;
        protected global::System.Web.UI.WebControls.Image imgProductDialog;
        protected global::System.Web.UI.WebControls.Panel pnlPropertyTopLeft;
        protected global::mojoPortal.Web.Controls.SiteLabel slblName;
        protected global::System.Web.UI.WebControls.Label lblName;
        protected global::mojoPortal.Web.Controls.SiteLabel SiteLabel1;
        protected global::System.Web.UI.WebControls.Label lblCode;
        protected global::System.Web.UI.WebControls.Panel pnlPropertyTopRight;
        protected global::mojoPortal.Web.Controls.SiteLabel slblCategory;
        protected global::System.Web.UI.WebControls.Label lblCategory;
        protected global::mojoPortal.Web.Controls.SiteLabel slblPrice;
        protected global::System.Web.UI.WebControls.Literal ltrPrice;
        protected global::mojoPortal.Web.Controls.SiteLabel slStatus;
        protected global::System.Web.UI.WebControls.Label lblStatus;
        protected global::System.Web.UI.WebControls.Literal ltrEmailPlace;
        protected global::System.Web.UI.WebControls.Literal ltrEmailTo;
        protected global::System.Web.UI.WebControls.TextBox txtEmailTo;
        protected global::System.Web.UI.WebControls.Literal ltrMessage;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
        protected global::System.Web.UI.WebControls.Literal ltrCaptcha;
        protected global::mojoPortal.Web.Controls.CaptchaControl captcha;
        protected global::mojoPortal.Web.UI.mojoButton btnSendNow;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}
