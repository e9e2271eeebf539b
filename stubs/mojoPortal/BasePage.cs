// Host stand-in: the base classes of the CMS's pages and modules.
using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web.Framework;

namespace mojoPortal.Web
{
    /// <summary>A page of the site. Its master (or the outermost of nested masters) holds the columns divLeft,
    /// divCenter, divRight with the placeholders leftContent, mainContent, rightContent, and the body "Body".</summary>
    public class mojoBasePage : Page
    {
        protected SiteSettings siteSettings;
        private ScriptLoader scriptLoader;

        public mojoBasePage()
        {
            if (HttpContext.Current != null) { siteSettings = CacheHelper.GetCurrentSiteSettings(); }
        }

        public SiteSettings SiteInfo { get { return siteSettings; } }

        /// <summary>Scheme, host and port of the request, without a trailing slash.</summary>
        public string SiteRoot { get { return WebUtils.GetSiteRoot(); } }

        public string ImageSiteRoot { get { return WebUtils.GetSiteRoot(); } }

        public int SiteId { get { return siteSettings.SiteId; } }

        /// <summary>The page named by the query string's pageid.</summary>
        public PageSettings CurrentPage { get { return CacheHelper.GetCurrentPage(); } }

        /// <summary>The script includes, rendered in the head.</summary>
        public ScriptLoader ScriptConfig { get { return scriptLoader ?? (scriptLoader = new ScriptLoader()); } }

        /// <summary>The stand-in has one skin; kept for callers.</summary>
        public bool AllowSkinOverride { get; set; }

        /// <summary>Written as the meta keywords element by the master's MetaContent.</summary>
        public string MetaKeywordCsv { get; set; }

        /// <summary>Written into the head as is by the master's MetaContent.</summary>
        public string AdditionalMetaMarkup { get; set; }

        internal bool PageMenuSuppressed { get; private set; }

        /// <summary>Writes the page without indent tabs, which a text area would take into its value.</summary>
        protected override HtmlTextWriter CreateHtmlTextWriter(TextWriter tw)
        {
            return new HtmlTextWriter(tw, string.Empty);
        }

        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            // Reading Master builds it with the page's content, so the content controls exist from here on.
            GC.KeepAlive(Master);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Header != null) { Header.Controls.Add(ScriptConfig); }
        }

        public void LoadSideContent(bool includeLeft, bool includeRight, bool includeTop, bool includeBottom)
        {
            LoadSideContent(includeLeft, includeRight, includeTop, includeBottom, 0);
        }

        /// <summary>Loads the current page's left and right pane modules into the master's side columns and
        /// shows each column that is included and has content; the stand-in has no top or bottom panes.
        /// A centerColumnSpan above 0 adds the class "center-span{N}" to the center column.</summary>
        public void LoadSideContent(bool includeLeft, bool includeRight, bool includeTop, bool includeBottom, int centerColumnSpan)
        {
            PageSettings page = CurrentPage;
            if (includeLeft && page.PageId != -1) { LoadModules(page, "left", FindInMaster("leftContent")); }
            if (includeRight && page.PageId != -1) { LoadModules(page, "right", FindInMaster("rightContent")); }
            ShowColumns(includeLeft, includeRight, centerColumnSpan);
        }

        /// <summary>Shows a side column when it is included and holds something; sets the center column's class
        /// to center-nomargins, center-leftmargin, center-rightmargin or center-bothmargins.</summary>
        internal void ShowColumns(bool includeLeft, bool includeRight, int centerColumnSpan)
        {
            Control left = FindInMaster("divLeft"), right = FindInMaster("divRight"), center = FindInMaster("divCenter");
            bool showLeft = includeLeft && HasContent(FindInMaster("leftContent"));
            bool showRight = includeRight && HasContent(FindInMaster("rightContent"));
            if (left != null) { left.Visible = showLeft; }
            if (right != null) { right.Visible = showRight; }
            System.Web.UI.WebControls.WebControl centerPanel = center as System.Web.UI.WebControls.WebControl;
            if (centerPanel == null) { return; }
            centerPanel.CssClass = showLeft && showRight ? "center-bothmargins" : showLeft ? "center-leftmargin" : showRight ? "center-rightmargin" : "center-nomargins";
            if (centerColumnSpan > 0) { centerPanel.CssClass += " center-span" + centerColumnSpan.ToInvariantString(); }
        }

        private static bool HasContent(Control c)
        {
            if (c == null) { return false; }
            foreach (Control child in c.Controls)
            {
                LiteralControl literal = child as LiteralControl;
                if (literal == null || literal.Text.Trim().Length > 0) { return true; }
            }
            return false;
        }

        /// <summary>Adds the page's modules of one pane to the target, each with its configuration, ids, settings
        /// and edit right; a module whose control file is missing is left out. Returns how many were added.</summary>
        internal int LoadModules(PageSettings page, string paneName, Control target)
        {
            int count = 0;
            if (target == null) { return count; }
            foreach (Module module in page.GetModules(paneName))
            {
                if (!File.Exists(Server.MapPath(module.ControlSource))) { continue; }
                Control control = LoadControl(module.ControlSource);
                SiteModuleControl siteModule = control as SiteModuleControl;
                if (siteModule != null)
                {
                    siteModule.ModuleConfiguration = module;
                    siteModule.ModuleId = module.ModuleId;
                    siteModule.PageId = page.PageId;
                    siteModule.Settings = ModuleSettings.GetModuleSettings(module.ModuleId);
                    siteModule.IsEditable = UserCanEditModule(module.ModuleId);
                }
                target.Controls.Add(control);
                if (WebUser.IsAdmin)
                {
                    target.Controls.Add(new LiteralControl("<a class=\"modulesettingslink\" href=\"" + SiteRoot + "/Admin/ModuleSettings.aspx?mid="
                        + module.ModuleId.ToInvariantString() + "&amp;pageid=" + page.PageId.ToInvariantString() + "\">Settings</a>"));
                }
                count++;
            }
            return count;
        }

        /// <summary>A control of the outermost master by id, or null.</summary>
        internal Control FindInMaster(string id)
        {
            MasterPage master = Master;
            if (master == null) { return null; }
            while (master.Master != null) { master = master.Master; }
            return master.FindControl(id);
        }

        /// <summary>Admins, or a user in the page's view roles.</summary>
        public bool UserCanViewPage(int moduleId)
        {
            return WebUser.IsAdmin || WebUser.IsInRoles(CurrentPage.ViewRoles);
        }

        /// <summary>Admins, or a user in the module's edit roles.</summary>
        public bool UserCanEditModule(int moduleId)
        {
            if (WebUser.IsAdmin) { return true; }
            Module module = Module.Load(moduleId);
            return module != null && WebUser.IsInRoles(module.EditRoles);
        }

        /// <summary>Hides the master's page menu.</summary>
        public void SuppressPageMenu()
        {
            PageMenuSuppressed = true;
        }

        /// <summary>The stand-in shows no ads, so there is nothing to hide.</summary>
        public void SuppressGoogleAds()
        {
        }

        /// <summary>The module, or null when there is none with this id.</summary>
        public Module GetModule(int moduleId)
        {
            return Module.Load(moduleId);
        }

        public void AddClassToBody(string cssClass)
        {
            HtmlGenericControl body = FindInMaster("Body") as HtmlGenericControl;
            if (body == null) { return; }
            string current = body.Attributes["class"];
            body.Attributes["class"] = string.IsNullOrEmpty(current) ? cssClass : current + " " + cssClass;
        }
    }

    /// <summary>A module (feature instance) on a page. The CMS page sets its configuration, ids, settings and
    /// edit right before it is added to the page, so they are there in OnInit.</summary>
    public class SiteModuleControl : System.Web.UI.UserControl
    {
        protected SiteSettings siteSettings;
        private Hashtable settings;

        public SiteModuleControl()
        {
            if (HttpContext.Current != null) { siteSettings = CacheHelper.GetCurrentSiteSettings(); }
        }

        public Module ModuleConfiguration { get; set; }

        public int ModuleId { get; set; } = -1;

        public int PageId { get; set; } = -1;

        public bool IsEditable { get; set; }

        /// <summary>The module's settings (key to value); loaded from its id when the host gave none.</summary>
        public Hashtable Settings
        {
            get { return settings ?? (settings = ModuleSettings.GetModuleSettings(ModuleId)); }
            set { settings = value; }
        }

        public string SiteRoot { get { return WebUtils.GetSiteRoot(); } }

        public string ImageSiteRoot { get { return WebUtils.GetSiteRoot(); } }

        public int SiteId { get { return siteSettings.SiteId; } }

        /// <summary>The stand-in has no web part mode.</summary>
        public bool RenderInWebPartMode { get { return false; } }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
