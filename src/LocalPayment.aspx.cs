/*
 * Shows a local payment step for a store cart chosen by the "cart" query-string Guid. The visitor
 * is sent to the site root when no cart matches. OnInit reads the query string before base
 * initialization, then wires Load and the feedback button. Page_Load applies the module settings,
 * points the back button at Thanh-toan.aspx with the module and cart ids, then loads the cart. The
 * feedback button clears the cart's products and redirects to the root.
 */
namespace eStore.UI
{
    using System;
    using System.Configuration;
    using System.Globalization;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using mojoPortal.Web;
    using mojoPortal.Web.Controls;
    using mojoPortal.Web.Framework;
    using mojoPortal.Web.UI;
    using Resources;
    using eStore.Business;
    using System.Net.Mail;
    using mojoPortal.Net;
    using System.Resources;
    using eStore.Helpers;
    public class LocalPayMent : SiteModuleControl
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom TitleControl;
        protected mojoPanel MojoPanel1;
        protected mojoButton btnBack;
        protected Button btnFeedBack;
        protected CornerRounderBottom cbottom1;

	protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        protected eStoreConfiguration config = new eStoreConfiguration();


        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        protected int pageId = -1;
        protected int moduleId = -1;

        protected Store store;
        private eStoreDB repository = new eStoreDB();
        /// <summary>
        /// Default cart id, kept when the query string gives no usable "cart" value.
        /// </summary>
        protected Guid cartguid = new Guid("F3B0B6BC-CEE0-4B01-8B65-0DB5F8241737");
        protected ud_eStoreCart cart = null;
        protected SiteUser siteUser = null;

	protected override void OnInit(EventArgs e)
        {
            // Query parameters are read before base.OnInit, so moduleId and cartguid are set
            // before the rest of initialization.
            LoadParams();
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            btnFeedBack.Click += new System.EventHandler(btnFeedBack_Click);
            
        }

        private void btnFeedBack_Click(object sender, EventArgs e) 
        {
            // Clears the products of the cart named by cartguid before returning to the site root.
            repository.ClearCartProduct(cartguid);
            Response.Redirect("/");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            cartguid = WebUtils.ParseGuidFromQueryString("cart", cartguid);
        }

        private void PopulateControls()
        {
             // GetCart returning null means no cart matches cartguid, so the visitor is redirected
             // to the root.
             cart = repository.GetCart(cartguid);
             if(cart == null)
             {
                 Response.Redirect("/");
             }
           
        }

        private void PopulateLabels()
        {
            // PostBackUrl makes the button post to Thanh-toan.aspx, carrying the current module id
            // and cart Guid in the query string.
            btnBack.PostBackUrl = SiteRoot + "/eStore/Thanh-toan.aspx?pageid=" + 9 + "&mid=" + moduleId + "&cart=" + cartguid;
        }

        private void LoadSettings()
        {
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            // Replaces the field's default configuration with one built from this module's
            // Settings; its custom CSS class is appended to the container's.
            config = new eStoreConfiguration(Settings);
            pnlContainer.CssClass += config.CustomCssClassSetting;
        }

    }
}
