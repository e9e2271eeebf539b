/*
 * Builds the frame of a product listing and leaves the loading of products to client script. On
 * Load, it reads the page number, category and property filter from the query string, which
 * override the values the host set through the properties. It then fills the labels. The
 * drop-downs and scripts are produced only when a store, page id and module id are present. The
 * registered scripts call PopulateProductList with these values and with the drop-downs' current
 * choices, and they rewire the drop-downs to reload through a hidden field. So the host must
 * assign Store, PageId and ModuleId before Load runs.
 */
using eStore.Business;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace eStore.UI
{
    public partial class ProductList : UserControl
    {
        
        #region Members

        /// <summary>
        /// Prefix for the two script include URLs registered in SetupScript.
        /// </summary>
        private string _imageSiteRoot = string.Empty;
        
        /// <summary>
        /// Stays -1 unless the host sets PageId; -1 makes ParamsAreValid fail.
        /// </summary>
        private int _pageId = -1;
        private int _moduleId = -1;
        private int _purePageId = -1;
        /// <summary>
        /// Part of the key of the per-instance loader script, so each module on a page registers
        /// its own loader.
        /// </summary>
        private int _pureModuleId = -1;
        /// <summary>
        /// Replaced by the "pagenumber" query value when present; otherwise the first page is
        /// requested.
        /// </summary>
        private int _pageNumber = 1;
        private int _pageSize = 6;

        /// <summary>
        /// Reassigned in LoadSettings whenever site settings exist, so a value set through UseCache
        /// does not survive that step.
        /// </summary>
        private bool _useCache = false;
        private bool _enableRatings = false;
        private bool _enableRatingComments = false;
        private bool _isFilter = false;

        private string _siteRoot = string.Empty;

        private Store _store = null;

        private CultureInfo _currencyCulture = CultureInfo.CurrentCulture;

        private Hashtable _settings = null;

        /// <summary>
        /// A fresh configuration per control; the host may swap it through Config before Load.
        /// </summary>
        eStoreConfiguration _config = new eStoreConfiguration( );

        #region Filter Parameters

        /// <summary>
        /// -1 means no category; the breadcrumb is shown only for values above zero in filter mode.
        /// </summary>
        private int _categoryID = -1;
        private string _categoryName = string.Empty;
        /// <summary>
        /// Raw "property" query string value, passed JavaScript-encoded into the client calls.
        /// </summary>
        private string _strArrProperty = string.Empty;
        
        #endregion

        #endregion
        
        #region Properties

        public string ImageSiteRoot
        {
            get { return _imageSiteRoot; }
            set { _imageSiteRoot = value; }
        }

        /// <summary>
        /// Acts only as the fallback when the request has no "catid" value.
        /// </summary>
        public int CategoryID
        {
            get { return _categoryID; }
            set { _categoryID = value; }
        }

        public int PageId
        {
            get { return _pageId; }
            set { _pageId = value; }
        }

        public int ModuleId
        {
            get { return _moduleId; }
            set { _moduleId = value; }
        }

        public int PurePageId
        {
            get { return _purePageId; }
            set { _purePageId = value; }
        }

        /// <summary>
        /// Must differ between instances on one page; two instances with the same value share one
        /// loader script, and only the first is emitted.
        /// </summary>
        public int PureModuleId
        {
            get { return _pureModuleId; }
            set { _pureModuleId = value; }
        }

        public Store Store
        {
            get { return _store; }
            set { _store = value; }
        }

        public string SiteRoot
        {
            get { return _siteRoot; }
            set { _siteRoot = value; }
        }

        public CultureInfo CurrencyCulture
        {
            get { return _currencyCulture; }
            set { _currencyCulture = value; }
        }

        public bool EnableRatings
        {
            get { return _enableRatings; }
            set { _enableRatings = value; }
        }

        public bool EnableRatingComments
        {
            get { return _enableRatingComments; }
            set { _enableRatingComments = value; }
        }

        public bool UseCache
        {
            get { return _useCache; }
            set { _useCache = value; }
        }

        public Hashtable Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public eStoreConfiguration Config
        {
            get { return _config; }
            set { _config = value; }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        public bool IsFilter
        {
            get { return _isFilter; }
            set { _isFilter = value; }
        }

        #endregion

        #region On Init

        protected override void OnInit(EventArgs e)
        {
            base.OnInit( e );
            this.Load += new EventHandler( Page_Load );
            // View state is off, so the drop-downs are filled on every request, postbacks
            // included. Page-size and sort changes are handled by client script instead of
            // postbacks.
            this.EnableViewState = false;
        }

        #endregion

        #region On Load
        protected void Page_Load( object sender, EventArgs e )
        {
            LoadSettings();
            PopulateLabels();
            
            // ParamsAreValid guarantees _store is non-null before SetupScript reads _store.Guid.
            // The lists and scripts are built on every request, as view state is off.
            if ( ParamsAreValid( ) )
            {
                BindPageSizeMode();
                BindSortPlace( );
                
                SetupScript( );
            }
        }

        #endregion

        #region Client Controls

        /// <summary>
        /// Runs on every request before validation, so labels appear even when the store or ids are
        /// missing.
        /// </summary>
        private void PopulateLabels( )
        {
            // The module id is appended so that styles can target this instance.
            pnlProducts.CssClass += "wrapper estore" + _moduleId;
            // A category above zero alone is not enough; IsFilter must also be true for the
            // breadcrumb to stay visible.
            pnlBreadcrumb.CssClass += ( _categoryID > 0 && _isFilter ) ? "" : " hideme";

            // The item count is formatted into the resource text as an empty span with class
            // "value", to be filled client-side.
            ltrItemsCount.Text = string.Format( Resources.eStoreResources.ItemsCount, "<span class='value'></span>" );
            // The grid icon starts with its "clicked" class, so grid is the initial view mode.
            ltrViewMode.Text = "<div>" + Resources.eStoreResources.ViewMode + "</div>" +
                "<span class='icon detailicon' title='" + Resources.eStoreResources.DetailMode + "'></span>" +
                "<span class='icon gridicon gridiconclick' title='" + Resources.eStoreResources.GridIcon + "'></span>" +
                "<span class='icon biggridicon' title='" + Resources.eStoreResources.BigGridIcon + "'></span>";
            ltrPageSize.Text = Resources.eStoreResources.PageSizeSetting;
            ltrInfo.Text = Resources.eStoreResources.NoProduct;
        }

        /// <summary>
        /// Builds an ascending list of page sizes around PageSizeSetting in steps of PageSizeMode.
        /// The configured size always lies between the smaller and larger multiples, so no value
        /// appears twice. Example: setting 12, mode 3 gives a factor of 4, below-values 3, 6, 9 (-3
        /// and 0 are skipped), then 12, then 15, 18, 21, 24, 27.
        /// </summary>
        private void BindPageSizeMode()
        {
            // Integer division, so a setting that is not a multiple is floored. Setting 10 with
            // mode 3 gives 3, and the list becomes 3, 6, 10, 12, 15, 18, 21, 24. A mode of zero
            // throws here.
            int _largerRepeatTime = _config.PageSizeSetting / _config.PageSizeMode;

            if ( _config.PageSizeMode.ToString() != string.Empty )
            {
                // At most five multiples below the configured size; non-positive results are
                // dropped.
                for ( int i = 5; i > 0; i-- )
                {
                    int _tempPageSize = ( _largerRepeatTime - i ) * _config.PageSizeMode;
                    if ( _tempPageSize > 0 )
                    {
                        ddlPageSize.Items.Add(
                            new ListItem( _tempPageSize.ToString() ) );
                    }
                }
                // The configured size is added unconditionally, so FindByValue below can locate
                // it.
                ddlPageSize.Items.Add(
                        new ListItem( _config.PageSizeSetting.ToString() ) );
                for ( int i = 1; i < 6; i++ )
                {
                    int _tempPageSize2 = ( _largerRepeatTime + i ) * _config.PageSizeMode;
                    // Only multiples under 50 are offered above the configured size; the
                    // configured size itself is kept even if it is 50 or more.
                    if ( _tempPageSize2 < 50 )
                    {
                        ddlPageSize.Items.Add(
                             new ListItem( _tempPageSize2.ToString() ) );
                    }
                }
            }

            ddlPageSize.ClearSelection( );
            // The configured size is preselected, so the client script first reads it as
            // pageSizeValue.
            ddlPageSize.Items.FindByValue( _config.PageSizeSetting.ToString() ).Selected = true;
            
        }

        /// <summary>
        /// Reached only after ParamsAreValid, since it dereferences _store.
        /// </summary>
        private void SetupScript( )
        {
            // Includes are keyed on typeof(Page), so several instances on one page emit each file
            // once.
            if ( !Page.ClientScript.IsClientScriptIncludeRegistered( typeof( Page ), "estorepaging" ) )
            {
                Page.ClientScript.RegisterClientScriptInclude( typeof( Page ), "estorepaging", ImageSiteRoot + "/ClientScript/jqmojo/jquery.pagination.js" );
            }

            if ( !Page.ClientScript.IsClientScriptIncludeRegistered( typeof( Page ), "estore" ) )
            {
                Page.ClientScript.RegisterClientScriptInclude( typeof( Page ), "estore", ImageSiteRoot + "/ClientScript/eStore.js" );
            }

            string _scriptSetup = "<script type='text/javascript'>" +
                "$(document).ready(function(){" +

                "$('.estoremain .detailicon').click(function(){" +
                "$(this).addClass('detailiconclick');" +
                "$('.estoremain .gridicon').removeClass('gridiconclick');" +
                "$('.estoremain .biggridicon').removeClass('biggridiconclick');" +
                "$(this).parents('.navi').siblings('.items').addClass('detailmode');" +
                "$(this).parents('.navi').siblings('.items').removeClass('gridmode');" +
                "$(this).parents('.navi').siblings('.items').removeClass('biggridmode');" +
                "});" +

                "$('.estoremain .gridicon').click(function(){" +
                "$(this).addClass('gridiconclick');" +
                "$('.estoremain .detailicon').removeClass('detailiconclick');" +
                "$('.estoremain .biggridicon').removeClass('biggridiconclick');" +
                "$(this).parents('.navi').siblings('.items').removeClass('detailmode');" +
                "$(this).parents('.navi').siblings('.items').addClass('gridmode');" +
                "$(this).parents('.navi').siblings('.items').removeClass('biggridmode');" +
                "});" +

                "$('.estoremain .biggridicon').click(function(){" +
                "$(this).addClass('biggridiconclick');" +
                "$('.estoremain .detailicon').removeClass('detailiconclick');" +
                "$('.estoremain .gridicon').removeClass('gridiconclick');" +
                "$(this).parents('.navi').siblings('.items').removeClass('detailmode');" +
                "$(this).parents('.navi').siblings('.items').removeClass('gridmode');" +
                "$(this).parents('.navi').siblings('.items').addClass('biggridmode');" +
                "});" +

                "});</script>";
            // The view-mode handlers target every .estoremain on the page, so one copy per page is
            // enough.
            if ( !Page.ClientScript.IsStartupScriptRegistered( typeof( Page ), "estoremainscript" ) )
            {
                Page.ClientScript.RegisterStartupScript( typeof( Page ), "estoremainscript", _scriptSetup );
            }

            #region Populate Product List
            // Numeric ids are written as quoted strings. pageSizeValue and sortValue are
            // JavaScript variables, not C# values, and are declared earlier in the loader script.
            // The category name and property filter come from outside and are JavaScript-encoded.
            string _populateProduct =
                "PopulateProductList('" +
                        _store.Guid + "', '" +
                        _categoryID + "', '" +
                        _pageId + "', '" +
                        _moduleId + "', '" +
                        _pageNumber + "', pageSizeValue, sortValue, '" +
                        HttpUtility.JavaScriptStringEncode( _strArrProperty ) + "', '" +
                        pnlProducts.ClientID + "', '" +
                        _config.ShowSpecialProductsSetting + "', '" +
                        _config.ShowDonationProductsSetting + "');";

            string _populateBreadcrumb = "BindBreadcrumb('" +
                _pageId + "', '" +
                _moduleId + "', '" +
                _categoryID + "', '" +
                HttpUtility.JavaScriptStringEncode( _categoryName ) + "', '" +
                HttpUtility.JavaScriptStringEncode( _strArrProperty ) + "', '" +
                pnlProducts.ClientID + "');";
            #endregion


            // The variable is reused; the view-mode script was already registered above, so
            // overwriting it here is harmless.
            _scriptSetup = "<script type='text/javascript'>" +
                "$(document).ready(function(){" +
                "eStoreAjaxStart('" + pnlProducts.ClientID + "');" +
                "eStoreAjaxStop('" + pnlProducts.ClientID + "');" +
                "var sortValue = $('#" + pnlProducts.ClientID + " .ddlsort').val();" +
                "var pageSizeValue = $('#" + pnlProducts.ClientID + " .ddlpagesize').val();" +
                _populateProduct +
                "if($('#" + pnlProducts.ClientID + "').parents('.estoreloader').html() == null){" +
                _populateBreadcrumb + "}" +
                "$('#" + pnlProducts.ClientID + " .ddlpagesize').change(function(){" +
                    "var hiddenField = $('#" + pnlProducts.ClientID + "').parents('.productlist').find('.hiddenvalue');" +
                    "hiddenField.attr('pagesize', $(this).val());" +
                    "hiddenField.attr('pagenumber', '1');" +
                    "PopulateProductListFromHiddenField(hiddenField);" +
                "});" +
                 "$('#" + pnlProducts.ClientID + " .ddlsort').change(function(){" +
                    "var hiddenField = $('#" + pnlProducts.ClientID + "').parents('.productlist').find('.hiddenvalue');" +
                    "hiddenField.attr('sortvalue', $(this).val());" +
                    "PopulateProductListFromHiddenField(hiddenField);" +
                "});" +
                "});</script>";
            if ( !Page.ClientScript.IsStartupScriptRegistered( typeof( Page ), "estoreloadproductscript" + _pureModuleId ) )
            {
                Page.ClientScript.RegisterStartupScript( typeof( Page ), "estoreloadproductscript" + _pureModuleId, _scriptSetup );
            }

        }

        /// <summary>
        /// Filled fresh each request. The values are the tokens the client sends as sortValue.
        /// </summary>
        private void BindSortPlace()
        {
            // The first entry has an empty value, meaning no sort is applied.
            ddlSort.Items.Add( new ListItem( "---", string.Empty ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortPriceAsc, "priceasc" ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortPriceDesc, "pricedesc" ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortNameAsc, "nameasc" ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortNameDesc, "namedesc" ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortView, "viewmost" ) );
            ddlSort.Items.Add( new ListItem( Resources.eStoreResources.SortAvailableFirst, "available" ) );
        }
        #endregion

        #region Helper
        /// <summary>
        /// Query values override defaults and host-set properties; WebUtils returns the passed
        /// default when a key is absent or unparsable.
        /// </summary>
        private void LoadSettings( )
        {
            _pageNumber = WebUtils.ParseInt32FromQueryString( "pagenumber", _pageNumber );
            _categoryID = WebUtils.ParseInt32FromQueryString( "catid", _categoryID );
            _strArrProperty = WebUtils.ParseStringFromQueryString( "property", _strArrProperty );
            // Only a mojoBasePage exposes ScriptConfig; on any other page type this step is
            // skipped.
            if ( this.Page is mojoBasePage )
            {
                mojoBasePage p = this.Page as mojoBasePage;
                p.ScriptConfig.IncludeYahooMediaPlayer = true;
            }

            SiteSettings _siteSettings = CacheHelper.GetCurrentSiteSettings();

            if ( _siteSettings != null )
            {
                // A missing or unparsable "eStoreUseCache" app setting leaves _useCache false,
                // because TryParse writes false on failure.
                bool.TryParse( System.Configuration.ConfigurationManager.AppSettings[ "eStoreUseCache" ], out _useCache );
            }


        }
        #endregion


        #region Validate Parameters

        /// <summary>
        /// Checks only that the host supplied a store and changed both ids from -1; other values
        /// such as zero pass.
        /// </summary>
        private bool ParamsAreValid()
        {
            if ( _store == null ) { return false; }
            if ( _pageId == -1 ) { return false; }
            if ( _moduleId == -1 ) { return false; }

            return true;
        }
        #endregion
        
    }
}
