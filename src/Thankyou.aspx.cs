/*
 * Shows the page displayed after checkout. OnPreInit allows a skin override. OnInit reads page,
 * module and cart ids from the query string, loads that module's settings to choose which side
 * panels to render, and wires the load and continue handlers. Page_Load sets the page title and a
 * thank-you message built from resource lines and the site name, and the continue button returns
 * to the site root.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.Configuration;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.Business;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
	/// <summary>
	/// implementation for thank you you page 
	/// </summary>
	public partial class Thankyou : mojoBasePage
	{
		private Store store;
		private CommerceConfiguration commerceConfig;
		private SiteUser siteUser;
		private Cart cart;
		private readonly eStoreDB repository = new eStoreDB();
		protected int pageId = -1;
		protected int moduleId = -1;
		protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
		protected Guid cartguid = new Guid("F3B0B6BC-CEE0-4B01-8B65-0DB5F8241737");
		private eStoreConfiguration config = new eStoreConfiguration();
		private bool canCheckoutWithoutAuthentication = false;

		protected void Page_Load(object sender, EventArgs e)
		{
			LoadSettings();
			PopulateLabels();
		}

		/// <summary>
		/// Returns an empty string for null and the Unlimited resource text for -1, compared as
		/// text so any value whose ToString is "-1" matches; any other value comes back as its
		/// plain string.
		/// </summary>
		protected string FormatMaxPerOrder(object maxPerOrder)
		{
			if(maxPerOrder == null) return string.Empty;
			if(maxPerOrder.ToString() == "-1") return eStoreResources.Unlimited;
			return maxPerOrder.ToString();
		}

		private void PopulateLabels()
		{
			Title = SiteUtils.FormatPageTitle(siteSettings,CurrentPage.PageName + " - " + eStoreResources.ThanhToan);
		    litThankYou.Text = eStoreResources.Line1 + eStoreResources.Line2 + SiteInfo.SiteName + " " + eStoreResources.Line3 + " " + SiteInfo.SiteName + eStoreResources.Line4;
		}

		

		private void LoadParams()
		{
			pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
			moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
			cartguid = WebUtils.ParseGuidFromQueryString("cart", cartguid);
		}
		private void LoadSettings()
		{
			commerceConfig = SiteUtils.GetCommerceConfig();
			if (Request.IsAuthenticated) { siteUser = SiteUtils.GetCurrentSiteUser(); }
			// The store is loaded only when the current page contains the module named by the mid
			// parameter.
			if (CurrentPage.ContainsModule(moduleId)) { store = StoreHelper.GetStore();}
		}

		#region OnInit
        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }
		override protected void OnInit(EventArgs e)
		{
			// LoadParams must run first because LoadPanels reads the settings for moduleId.
			this.LoadParams();
			
			LoadPanels();
			
			base.OnInit(e);
			this.Load += new EventHandler(this.Page_Load);
			this.btnContinue.Click += new EventHandler(btnContinue_Click);
			SuppressPageMenu();
			SuppressGoogleAds();

		}

		private void btnContinue_Click(object sender, EventArgs e)
		{
			Response.Redirect(SiteRoot);
		}

        private void LoadPanels()
        {
            // The module's five panel settings decide which side content areas LoadSideContent
            // renders.
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            bool showLeftSetting = config.ShowLeftPanelSetting;

            bool showRightSetting = config.ShowRightPanelSetting;
            bool showTopSetting = config.ShowTopPanelSetting;
            bool showBottomSetting = config.ShowBottomPanelSetting;
            int showCenterSetting = config.ShowCenterPanelSetting;

            LoadSideContent(showLeftSetting, showRightSetting, showTopSetting,
                            showBottomSetting, showCenterSetting);
           
        }

		#endregion

	}//end class

}
