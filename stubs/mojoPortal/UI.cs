// Host stand-in: the CMS's layout and module controls (panels, titles, pager, carousel, head parts, menu,
// breadcrumbs, share links, rating, analytics), each rendering plain HTML and calling no outside service.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Controls.google;
using mojoPortal.Web.Framework;

namespace mojoPortal.Web.UI
{
    /// <summary>An editor of one module setting on the module settings page.</summary>
    public interface ISettingControl
    {
        string GetValue();
        void SetValue(string val);
    }

    public class mojoPanel : Panel
    {
    }

    public class ModulePanel : Panel
    {
    }

    public class mojoButton : Button
    {
    }

    public class mojoLabel : Label
    {
    }

    public class mojoGridView : GridView
    {
    }

    /// <summary>A help marker next to a field.</summary>
    public class mojoHelpLink : WebControl
    {
    }

    /// <summary>The stand-in has no payment button of an outside checkout service.</summary>
    public class mojoGCheckoutButton : WebControl
    {
    }

    /// <summary>A pager whose links are plain URLs made from PageURLFormat ({0} = page number) when it is set.</summary>
    public class mojoCutePager : CutePager
    {
        public string PageURLFormat { get; set; }

        public int PageSize { get; set; }

        protected override string PageLink(int page)
        {
            if (string.IsNullOrEmpty(PageURLFormat)) { return base.PageLink(page); }
            return string.Format(CultureInfo.InvariantCulture, PageURLFormat, page);
        }
    }

    /// <summary>A module's title bar: the header (else the module's title), the edit link for editors with the
    /// pageid and mid of the module it sits in (on a page, of the ModuleInstance, else of the request) and
    /// extra markup.</summary>
    public class ModuleTitleControlCustom : WebControl
    {
        private bool? canEdit;
        private bool? showEditLinkOverride;

        public string Header { get; set; }
        public string EditUrl { get; set; }
        public string EditText { get; set; }
        public string LiteralExtraMarkup { get; set; }
        public Module ModuleInstance { get; set; }
        /// <summary>Whether to show the edit link; by default the containing module's IsEditable.</summary>
        public bool CanEdit { set { canEdit = value; } }
        /// <summary>Shows (true) or hides (false) the edit link whatever CanEdit says.</summary>
        public bool ShowEditLinkOverride { set { showEditLinkOverride = value; } }

        private SiteModuleControl ParentModule()
        {
            Control c = Parent;
            while (c != null && !(c is SiteModuleControl)) { c = c.Parent; }
            return (SiteModuleControl)c;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            SiteModuleControl module = ParentModule();
            string title = Header;
            if (string.IsNullOrEmpty(title) && ModuleInstance != null) { title = ModuleInstance.ModuleTitle; }
            if (string.IsNullOrEmpty(title) && module != null && module.ModuleConfiguration != null) { title = module.ModuleConfiguration.ModuleTitle; }
            bool showEdit = showEditLinkOverride ?? canEdit ?? (module != null && module.IsEditable);
            writer.Write("<h2 class=\"moduletitle " + CssClass + "\"><span>" + title + "</span>");
            if (showEdit && !string.IsNullOrEmpty(EditUrl))
            {
                int pageId = module != null ? module.PageId : CacheHelper.GetCurrentPage().PageId;
                int moduleId = module != null ? module.ModuleId : ModuleInstance != null ? ModuleInstance.ModuleId : WebUtils.ParseInt32FromQueryString("mid", -1);
                string url = EditUrl + "?pageid=" + pageId.ToInvariantString() + "&mid=" + moduleId.ToInvariantString();
                writer.Write(" <a class=\"ModuleEditLink\" href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(EditText ?? "Edit") + "</a>");
            }
            writer.Write(LiteralExtraMarkup);
            writer.Write("</h2>");
        }
    }

    /// <summary>A jCarousel (0.3, from npm) on the panel around the list, with the options that were set; Offset and
    /// Size have no counterpart there.</summary>
    public class Carousel : Panel
    {
        public int Animation { get; set; }
        public int Auto { get; set; }
        public string Easing { get; set; }
        public int Offset { get; set; }
        public bool RightToLeft { get; set; }
        public int Scroll { get; set; }
        public int Size { get; set; }
        public int Start { get; set; }
        public bool Vertical { get; set; }
        /// <summary>"first", "last", "both" or "circular".</summary>
        public string WrapMode { get; set; }
        /// <summary>Name of a script function.</summary>
        public string ItemVisibleInCallback { get; set; }
        public string ItemVisibleOutCallback { get; set; }

        /// <summary>The jCarousel options: the items (the lists' li, however deep), wrap, direction and animation.</summary>
        internal string Options()
        {
            List<string> o = new List<string> { "items: 'li'" };
            if (Vertical) { o.Add("vertical: true"); }
            if (RightToLeft) { o.Add("rtl: true"); }
            if (!string.IsNullOrEmpty(WrapMode)) { o.Add("wrap: '" + HttpUtility.JavaScriptStringEncode(WrapMode) + "'"); }
            if (Animation > 0 || !string.IsNullOrEmpty(Easing))
            {
                o.Add("animation: { duration: " + (Animation > 0 ? Animation : 400) + (string.IsNullOrEmpty(Easing) ? "" : ", easing: '" + HttpUtility.JavaScriptStringEncode(Easing) + "'") + " }");
            }
            return "{ " + string.Join(", ", o) + " }";
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            CssClass = (CssClass + " jcarousel").Trim();
            Page.ClientScript.RegisterClientScriptInclude(typeof(Carousel), "jcarousel", "/ClientScript/jcarousel/jquery.jcarousel.js");
        }

        /// <summary>The panel with its list, prev and next links that scroll by Scroll items, and the script that starts
        /// it at item Start, scrolls every Auto seconds and calls the item callbacks: for a base name N the page's
        /// NBeforeAnimation and NAfterAnimation (carousel, item, index, state).</summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            string step = (Scroll > 0 ? Scroll : 1).ToString();
            writer.Write("<a href=\"#\" class=\"jcarousel-prev\" id=\"" + ClientID + "_prev\">&lsaquo;</a> <a href=\"#\" class=\"jcarousel-next\" id=\"" + ClientID + "_next\">&rsaquo;</a>");
            StringBuilder script = new StringBuilder("<script type=\"text/javascript\">$(function(){ var c = $('#" + ClientID + "').jcarousel(" + Options() + ");");
            script.Append(" $('#" + ClientID + "_prev').jcarouselControl({ target: '-=" + step + "', carousel: c });");
            script.Append(" $('#" + ClientID + "_next').jcarouselControl({ target: '+=" + step + "', carousel: c });");
            if (Start > 1) { script.Append(" c.jcarousel('scroll', " + (Start - 1) + ", false);"); }
            if (Auto > 0) { script.Append(" c.jcarouselAutoscroll({ interval: " + (Auto * 1000) + ", target: '+=" + step + "' });"); }
            foreach (var callback in new[] { new[] { ItemVisibleInCallback, "visiblein" }, new[] { ItemVisibleOutCallback, "visibleout" } })
            {
                if (string.IsNullOrEmpty(callback[0])) { continue; }
                script.Append(" c.on('jcarousel:" + callback[1] + "', 'li', function(e, carousel){ var i = c.jcarousel('items').index(this) + 1;"
                    + " " + callback[0] + "BeforeAnimation(carousel, this, i, 'next'); " + callback[0] + "AfterAnimation(carousel, this, i, 'next'); });");
            }
            writer.Write(script.Append(" });</script>").ToString());
        }
    }

    /// <summary>The page's keywords and extra head markup (from mojoBasePage), then its children.</summary>
    public class MetaContent : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            mojoBasePage page = Page as mojoBasePage;
            if (page != null && !string.IsNullOrEmpty(page.MetaKeywordCsv))
            {
                writer.Write("<meta name=\"keywords\" content=\"" + HttpUtility.HtmlAttributeEncode(page.MetaKeywordCsv) + "\" />\n");
            }
            if (page != null) { writer.Write(page.AdditionalMetaMarkup); }
            RenderChildren(writer);
        }
    }

    /// <summary>The skin's style sheet, then its children (pages add their own links).</summary>
    public class StyleSheet : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"" + SiteUtils.GetSkinBaseUrl() + "style.css\" />\n");
            RenderChildren(writer);
        }
    }

    /// <summary>The page title, written by the head itself; kept for the master's markup.</summary>
    public class PageTitle : Control
    {
    }

    /// <summary>The site has no icon of its own; kept for the master's markup.</summary>
    public class Favicon : Control
    {
    }

    /// <summary>The site has no logo image; kept for the master's markup.</summary>
    public class SiteLogo : WebControl
    {
    }

    /// <summary>The site's name linking to the home page.</summary>
    public class SiteTitle : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<h1 class=\"sitetitle\"><a href=\"" + WebUtils.GetSiteRoot() + "/\">"
                + HttpUtility.HtmlEncode(CacheHelper.GetCurrentSiteSettings().SiteName) + "</a></h1>");
        }
    }

    public class SkipLink : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<a class=\"skiplink\" href=\"#startcontent\">Skip to main content</a>");
        }
    }

    /// <summary>The site's pages the user may view, as a list of links, and the sign-in or sign-out link; hidden
    /// when the page suppresses it.</summary>
    public class SiteMenu : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
            mojoBasePage page = Page as mojoBasePage;
            if (page != null && page.PageMenuSuppressed) { return; }
            writer.Write("<ul class=\"sitemenu\">");
            foreach (DataRow row in PageSettings.GetPages(CacheHelper.GetCurrentSiteSettings().SiteId).Rows)
            {
                if (!WebUser.IsAdmin && !WebUser.IsInRoles((string)row["viewroles"])) { continue; }
                writer.Write("<li><a href=\"" + WebUtils.GetSiteRoot() + (string)row["url"] + "\">" + HttpUtility.HtmlEncode((string)row["pagename"]) + "</a></li>");
            }
            SiteUser user = SiteUtils.GetCurrentSiteUser();
            writer.Write(user == null ? "<li class=\"loginlink\"><a href=\"" + WebUtils.GetSiteRoot() + "/Secure/Login.aspx\">Sign in</a></li>"
                : "<li class=\"loginlink\"><a href=\"" + WebUtils.GetSiteRoot() + "/Secure/Login.aspx?signout=true\">Sign out " + HttpUtility.HtmlEncode(user.Name) + "</a></li>");
            writer.Write("</ul>");
        }
    }

    /// <summary>Home, the current page and the added crumbs; shown when ForceShowBreadcrumbs is set.</summary>
    public class BreadcrumbsControl : UserControl
    {
        public bool ForceShowBreadcrumbs { get; set; }

        /// <summary>Markup appended after the current page's crumb.</summary>
        public string AddedCrumbs { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!ForceShowBreadcrumbs) { return; }
            string root = WebUtils.GetSiteRoot();
            PageSettings current = CacheHelper.GetCurrentPage();
            writer.Write("<div class=\"breadcrumbs\"><a href=\"" + root + "/\" class=\"unselectedcrumb\">Home</a>");
            if (current.PageId != -1 && current.Url != "/")
            {
                writer.Write(" &gt; <a href=\"" + root + current.Url + "\" class=\"unselectedcrumb\">" + HttpUtility.HtmlEncode(current.PageName) + "</a>");
            }
            if (!string.IsNullOrEmpty(AddedCrumbs)) { writer.Write(" &gt; " + AddedCrumbs); }
            writer.Write("</div>");
        }
    }

    /// <summary>A share link that opens the service's share page with the address and title.</summary>
    public abstract class ShareLink : WebControl
    {
        protected abstract string ShareUrl { get; }
        protected abstract string Text { get; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<a class=\"sharelink\" rel=\"nofollow\" target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(ShareUrl) + "\">" + Text + "</a>");
        }
    }

    public class TweetThisLink : ShareLink
    {
        public string TitleToTweet { get; set; }
        public string UrlToTweet { get; set; }
        protected override string ShareUrl { get { return "https://twitter.com/intent/tweet?text=" + HttpUtility.UrlEncode(TitleToTweet) + "&url=" + HttpUtility.UrlEncode(UrlToTweet); } }
        protected override string Text { get { return "Tweet"; } }
    }

    public class FacebookShareButton : ShareLink
    {
        public string Url { get; set; }
        public string Title { get; set; }
        public string ImgUrl { get; set; }
        protected override string ShareUrl { get { return "https://www.facebook.com/sharer/sharer.php?u=" + HttpUtility.UrlEncode(Url); } }
        protected override string Text { get { return "Share"; } }
    }

    public class GoogleBookmarkButton : ShareLink
    {
        public string Url { get; set; }
        public string Title { get; set; }
        public string ImgUrl { get; set; }
        protected override string ShareUrl { get { return "https://www.google.com/bookmarks/mark?op=edit&bkmk=" + HttpUtility.UrlEncode(Url) + "&title=" + HttpUtility.UrlEncode(Title); } }
        protected override string Text { get { return "Bookmark"; } }
    }

    /// <summary>A rating box for the content; shows nothing when not enabled.</summary>
    public class mojoRating : UserControl
    {
        public bool Enabled { get; set; } = true;
        public bool AllowFeedback { get; set; }
        public Guid ContentGuid { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!Enabled) { return; }
            writer.Write("<div class=\"rating\" data-content=\"" + ContentGuid + "\" data-feedback=\"" + (AllowFeedback ? "true" : "false") + "\"></div>");
        }
    }

    /// <summary>Writes the valid transactions into the page as the script array analyticsTransactions;
    /// nothing is sent anywhere.</summary>
    public class mojoGoogleAnalyticsScript : WebControl
    {
        public List<AnalyticsTransaction> Transactions { get; } = new List<AnalyticsTransaction>();

        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder sb = new StringBuilder();
            foreach (AnalyticsTransaction t in Transactions)
            {
                if (!t.IsValid()) { continue; }
                sb.Append("{ orderId: '" + HttpUtility.JavaScriptStringEncode(t.OrderId) + "', store: '" + HttpUtility.JavaScriptStringEncode(t.StoreName)
                    + "', total: '" + HttpUtility.JavaScriptStringEncode(t.Total) + "', items: " + t.Items.Count + " },");
            }
            if (sb.Length == 0) { return; }
            writer.Write("<script type=\"text/javascript\">var analyticsTransactions = [" + sb.ToString().TrimEnd(',') + "];</script>");
        }
    }

    public class AnalyticsAsyncTopScript : mojoGoogleAnalyticsScript
    {
    }
}
