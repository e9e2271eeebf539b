/*
 * Renders a category menu for an eStore module picked by the "moduleId-pageId" selector setting.
 * Page_Load parses that selector and creates the store, adds an admin edit link, and then builds
 * the menu. The menu is a nested list of root categories and their descendants, placed after a
 * hidden input that carries the store page and module ids. It then registers one of two startup
 * scripts: a jQuery treeview, or a click handler. The click handler reloads the product list in
 * place when the store module is on the current page. Nothing is rendered when the store has no
 * Guid or is closed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using mojoPortal.Business.WebHelpers;
using eStore.Business;
using eStore.UI;
using mojoPortal.Web;
using Resources;
using mojoPortal.Business;
using mojoPortal.Web.UI;
using mojoPortal.Web.Framework;
using System.Text;

namespace eStore.UI
{
	public partial class eStoreMenuModule : SiteModuleControl
	{
        protected eStoreMenuConfiguration config = new eStoreMenuConfiguration();
        /// <summary>
        /// Module and page ids parsed from the selector setting. They stay -1 when the setting is
        /// empty.
        /// </summary>
        private int loadedStoreModuleId = -1;
        private int loadedStorePageId = -1;
        private readonly eStoreDB repository = new eStoreDB();
        /// <summary>
        /// Folder of the icon used for the edit link, read from app settings.
        /// </summary>
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];
        protected Store store;

        override protected void OnInit(EventArgs e)
        {
           
            base.OnInit(e);
            // View state is off because the menu markup is rebuilt on every load.
            EnableViewState = false;
            this.Load += new System.EventHandler(this.Page_Load);
            
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            
            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        private void PopulateControls()
        {
            // An unset store Guid or a closed store leaves the menu literal empty and registers no
            // script.
            if ((store.Guid == Guid.Empty) || (store.IsClosed))
            {
               
                return;
            }
            PopulateMenu();
            if(config.TreeViewSettings)
            {
                SetTreeViewScript();
            }
            else
            {
                SetupScript();
            }
        }
        /// <summary>
        /// Loads the cookie and treeview plugins and starts the treeview on the list whose id is
        /// ModuleId. The tree starts collapsed, keeps only one branch open, and remembers its state
        /// in a cookie. The key includes ModuleId, so each menu instance registers its script once.
        /// </summary>
        private void SetTreeViewScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script src='" + ImageSiteRoot + "/ClientScript/jqmojo/jquery.cookie.js' type='text/javascript'></script>");
            sb.Append("<script src='" + ImageSiteRoot + "/ClientScript/jqmojo/jquery.treeview.js' type='text/javascript'></script>");
            sb.Append("<script type='text/javascript'>");
            sb.Append("$(document).ready(function(){");
            sb.Append("$('#" + ModuleId + "').treeview({");
            sb.Append("animated: 'fast', ");
            sb.Append("collapsed: true, ");
            sb.Append("unique: true, ");
            sb.Append("persist: 'cookie'});});");
            sb.Append("</script>");
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(System.Web.UI.Page), "eStoreMenuTreeView" + ModuleId))
            {
                Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "eStoreMenuTreeView" + ModuleId, sb.ToString());
            }
        }
        /// <summary>
        /// For each menu link click, the script follows the link when the store page differs from
        /// this PageId or a ".estoredetail" element exists. Otherwise it resets the ".hiddenvalue"
        /// beside ".estore" + mid to page 1 with no properties and the link's catid. It then
        /// updates the module title and second breadcrumb, calls
        /// PopulateProductListFromHiddenField, and returns false to cancel navigation.
        /// </summary>
        private void SetupScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type='text/javascript'>" +
                        "$(document).ready(function(){" +
                        "$('#" + pnlContainer.ClientID + " li a').click(function(){" +
                            "var mid = $('.hiddenmenuvalue').attr('mid');" +
                            "var currpageid = $('.hiddenmenuvalue').attr('pageid');" +
                            "var isDetail = $('.estoredetail').attr('id');" +
                            "if(currpageid != '" + PageId + "' || isDetail != undefined){" +
                            "window.location.href = $(this).attr('href');" +
                            "return false;" +
                            "}" +
                            "else{" +
                            "var pnlproductid = $('.estore' + mid + '').attr('id');" +
                            "var hiddenField = $('.estore' + mid + '').siblings('.hiddenvalue');" +
                            "hiddenField.attr('strarrproperty', '');" +
                            "hiddenField.attr('pagenumber', 1);" +
                            "hiddenField.attr('categoryid', $(this).attr('catid'));" +
                            "var breadcrumbs = $('#' + pnlproductid + ' .breadcrumbs a');" +
                            "var categoryName = $(this).html();" +
                            "$('#' + pnlproductid + '').parents('.estoremain').find('.moduletitle').html(categoryName);" +
                            "breadcrumbs.eq(1).html(categoryName);" +
                            "breadcrumbs.eq(1).attr('href',$(this).attr('href'));" +
                            "var breadcrumbshtml = breadcrumbs.eq(0).outerHTML()  + ' >> ' + breadcrumbs.eq(1).outerHTML();" +
                            "breadcrumbs.parents('.breadcrumbs').html(breadcrumbshtml);" +
                            "PopulateProductListFromHiddenField(hiddenField);" +
                            "}" +
                            "return false;" +
                        "});" +
                        "});" +
                        "</script>");

            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(System.Web.UI.Page), "estoremenuscript" + ModuleId))
            {
                Page.ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "estoremenuscript" + ModuleId, sb.ToString());
            }
        }
        /// <summary>
        /// Each item links to ProductList.aspx with the store's pageid, mid and catid. The extra
        /// catid attribute is what the click script reads. The hidden input is written before the
        /// list so the script can find the store ids.
        /// </summary>
        private void PopulateMenu()
        {
            List<ud_eStoreCategory> listCategory = repository.GeteStoreRootCategoriesByModuleID(loadedStoreModuleId);
            StringBuilder sb = new StringBuilder();
            // The list class selects either the treeview styling or the vertical menu styling.
            string treeViewStyle = (config.TreeViewSettings) ? "treeview-menu" : "sf-menu sf-vertical";
            sb.Append("<ul id='" + ModuleId + "' class='" + treeViewStyle + "'>");
            foreach (var category in listCategory)
            {
                sb.Append("<li><span><a href='" + SiteRoot + "/eStore/ProductList.aspx?pageid=" + loadedStorePageId + "&mid=" + loadedStoreModuleId + "&catid=" + category.CategoryID
                    + "' catid='" + category.CategoryID + "'>" + category.Name + " </a></span>");
                PopulateSubMenu(category.CategoryID, sb);
                sb.Append("</li>");
            }
            sb.Append("</ul>");
            ltrMenu.Text = "<input class='hiddenmenuvalue' type='hidden' pageid='" + loadedStorePageId + "' mid='" + loadedStoreModuleId + "'  />";
            ltrMenu.Text += sb.ToString();
        }
        /// <summary>
        /// Builds the tree depth first, with one repository call per category. A nested &lt;ul&gt;
        /// is written only when a category has children.
        /// </summary>
        private void PopulateSubMenu(int categoryID, StringBuilder sb)
        {
            var children = repository.GeteStoreChildCategoryByCatID(categoryID, true);
            if (children.Count > 0)
            {
                sb.Append("<ul>");
                foreach (var subcategory in children)
                {
                    sb.Append("<li><span><a href='" + SiteRoot + "/eStore/ProductList.aspx?pageid=" + loadedStorePageId + "&mid=" + loadedStoreModuleId + "&catid=" + subcategory.CategoryID 
                        + "' catid='" + subcategory.CategoryID + "'>" + subcategory.Name + "</a></span>");
                    PopulateSubMenu(subcategory.CategoryID, sb);
                    sb.Append("</li>");
                }
                sb.Append("</ul>");
            }
        }
        private void PopulateLabels()
        {
            // The custom edit link appears for admins, content admins and publishers, or for users
            // with edit rights on the loaded store module. The standard edit link is always
            // suppressed.
            if(WebUser.IsAdminOrContentAdminOrContentPublisher || WebUser.HasEditPermissions(SiteId, loadedStoreModuleId, loadedStorePageId))
            {
                TitleControl.LiteralExtraMarkup = "<a class='ModuleEditLink' href='" + SiteRoot + "/eStore/AdminDashboard.aspx?pageid=" + loadedStorePageId + "&mid=" + loadedStoreModuleId + "'><img src='" + this.Page.ResolveUrl("~/" + iconSetPath + "wall.png") + "' alt='Edit' title='Edit'></img></a>";
            }
            TitleControl.ShowEditLinkOverride = false;
        }
        private void LoadSettings()
        {
            config = new eStoreMenuConfiguration(Settings);
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            string selector = config.EStoreLoaderSelectorSetting;
            if (!selector.Equals(string.Empty))
            {
                // Splits at the first dash, so "12-34" gives module 12 and page 34. If a part
                // fails to parse, TryParse sets that id to 0; for example, "12-x" gives page 0.
                int.TryParse(selector.Remove(selector.IndexOf("-")), out loadedStoreModuleId);
                int.TryParse(selector.Remove(0, selector.IndexOf("-") + 1), out loadedStorePageId);
            }
            
            // The store belongs to the selected store module, not to this menu module.
            store = new Store(siteSettings.SiteGuid, loadedStoreModuleId);

            // The container takes the custom CSS class from the menu settings, and the click
            // script selects links inside this container by its ClientID.
            pnlContainer.CssClass = config.CustomCssClassSetting;
        } 
	}
}
