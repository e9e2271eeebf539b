/*
 * Renders a category filter panel and wires its links in the browser, so that filtering on the
 * same page updates the product list without a full reload. The hosting code sets the page,
 * module, store and related properties. On Load the control stamps the module and page ids onto a
 * hidden input and registers client script. The script reads those attributes, and for property
 * links on the matching page it adds the clicked property to a pipe-separated list kept on a
 * hidden field beside the module's product list. It then passes that field to
 * PopulateProductListFromHiddenField and BindBreadcrumbFromHiddenField.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Business;
using mojoPortal.Web.Framework;
using System.Text;
using System.Globalization;
using Resources;

namespace eStore.UI
{
    public partial class SearchFilterCategory : UserControl
    {
        /// <summary>
        /// Both default to -1 and are expected to be set through the public properties before Load,
        /// because the hidden input and the script copy them.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;
        private string siteRoot = string.Empty;
        private CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        private eStoreCartConfiguration config = new eStoreCartConfiguration();
        private int categoryID = -1;
        private string propertyString = string.Empty;
        private Store store;
        protected HtmlInputHidden hiddenInput;
        protected Panel pnlProperty;

        public int CategoryID
        {
            get { return categoryID; }
            set { categoryID = value; }
        }

        public int PageId
        {
            get { return pageId; }
            set { pageId = value; }
        }

        public int ModuleId
        {
            get { return moduleId; }
            set { moduleId = value; }
        }

        public Store Store
        {
            get { return store; }
            set { store = value; }
        }

        public string SiteRoot
        {
            get { return siteRoot; }
            set { siteRoot = value; }
        }

        public CultureInfo CurrencyCulture
        {
            get { return currencyCulture; }
            set { currencyCulture = value; }
        }

        public eStoreCartConfiguration Config
        {
            get { return config; }
            set { config = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // View state is off for the whole control, so everything it renders is rebuilt on each
            // request.
            this.EnableViewState = false;
            this.Load += new System.EventHandler(this.Page_Load);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();

            SetupScript();
        }

        private void LoadSettings()
        {
            propertyString = WebUtils.ParseStringFromQueryString("property", propertyString);

            // The script finds this input by the hiddenfiltervalue class and reads mid and pageid
            // from these attributes.
            hiddenInput.Attributes.Add("mid", moduleId.ToString());
            hiddenInput.Attributes.Add("pageid", pageId.ToString());
            hiddenInput.Attributes.Add("class", "hiddenfiltervalue");

        }

        private void SetupScript()
        {
            // eStore.js is included once per page under the key "estore", however many filter
            // controls the page holds.
            if (!this.Page.ClientScript.IsClientScriptIncludeRegistered(typeof(Page), "estore"))
            {
                this.Page.ClientScript.RegisterClientScriptInclude(typeof(Page), "estore", "/ClientScript/eStore.js");
            }

            StringBuilder javascript = new StringBuilder();

            // The jQuery live handlers are delegated, so links and triggers put into the panel
            // later by ajax still respond. A click navigates normally when the hidden input's
            // pageid differs from this control's PageId or the href has no "property" in it.
            // Otherwise the link's property attribute is appended to strarrproperty unless indexOf
            // already finds it there: "" plus "red" gives "red", then "red" plus "size" gives
            // "red|size". Returning false stops the browser from following the link.
            javascript.Append("<script type='text/javascript'>" +
                "$(document).ready(function()" +
                    "{" +
                        "eStoreAjaxStart('" + pnlProperty.ClientID + "');" +
                        "eStoreAjaxStop('" + pnlProperty.ClientID + "');" +
                        "$('#" + pnlProperty.ClientID + " a').live('click', function()" +
                        "{" +
                            //如果是在该分类页面
                            "var mid = $('.hiddenfiltervalue').attr('mid');" +
                            "var currpageid = $('.hiddenfiltervalue').attr('pageid');" +
                            "var currhref = $(this).attr('href');" +
                            "if(currpageid != '" + PageId + "' || currhref.indexOf('property') == -1){" +
                                "window.location.href = currhref;" +
                            "}" +
                            "else{" +
                                "var hiddenField = $('.estore' + mid + '').siblings('.hiddenvalue');" +
                                "var strarrproperty = hiddenField.attr('strarrproperty');" +
                                "var property = $(this).attr('property');" +
                                "if(strarrproperty.indexOf(property) == -1){" +
                                    "if(strarrproperty != ''){strarrproperty += '|';}strarrproperty += property;" +
                                "}" +
                                "hiddenField.attr('strarrproperty', strarrproperty);" +
                                "PopulateProductListFromHiddenField(hiddenField);" +
                                "BindBreadcrumbFromHiddenField(hiddenField);" +
                            "}" +
                            "return false;" +
                        "});" +
                        "$('#" + pnlProperty.ClientID + " .filtertrigger').live('click', function()" +
                        "{" +
                            "$(this).siblings('.morefilter').toggleClass('hideme');" +
                            "if($(this).html() == '" + eStoreResources.MoreFilter + "...'){$(this).html('" + eStoreResources.LessFilter + "');}" +
                            "else{$(this).html('" + eStoreResources.MoreFilter + "...');}" +
                        "});" +
                    "});" +
                "</script>");

            // The key includes the module id, so each module registers its script once and a
            // second control for the same module adds nothing. In that script the trigger handler
            // shows or hides the .morefilter siblings by toggling hideme, and it swaps the label
            // between the MoreFilter text followed by "..." and the LessFilter text.
            if (!this.Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "estoremenuscript" + ModuleId))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "estoremenuscript" + ModuleId, javascript.ToString());
            }

        }

    }
}
