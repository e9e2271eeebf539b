namespace mojoPortal.Features.UI
{
    public partial class layout
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::mojoPortal.Web.UI.PageTitle PageTitle1;
        protected global::mojoPortal.Web.UI.StyleSheet StyleSheet;
        protected global::mojoPortal.Web.UI.MetaContent MetaContent;
        protected global::mojoPortal.Web.UI.Favicon Favicon1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlForm frmMain;
        protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMapData;
        protected global::mojoPortal.Web.UI.SiteLogo SiteLogo;
        protected global::mojoPortal.Web.UI.SiteTitle SiteTitle;
        protected global::mojoPortal.Web.UI.SkipLink SkipLink1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder pageEditContent;
        protected global::System.Web.UI.WebControls.Panel divLeft;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder leftContent;
        protected global::System.Web.UI.WebControls.Panel divCenter;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder mainContent;
        protected global::System.Web.UI.WebControls.Panel divRight;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder rightContent;
    }
}
