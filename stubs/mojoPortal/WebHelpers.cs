// Host stand-in: request-level helpers (current site and page, current user's rights) and the providers the
// host calls: content delete handlers, site pre-delete handlers and index builders, named in web.config appSettings.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using mojoPortal.Business;
using mojoPortal.Data;
using mojoPortal.Web;
using mojoPortal.Web.Framework;

namespace mojoPortal.Business.WebHelpers
{
    public static class CacheHelper
    {
        /// <summary>The site, loaded once per request.</summary>
        public static SiteSettings GetCurrentSiteSettings()
        {
            HttpContext context = HttpContext.Current;
            if (context == null) { return SiteSettings.Load(); }
            SiteSettings site = context.Items["SiteSettings"] as SiteSettings;
            if (site == null)
            {
                site = SiteSettings.Load();
                context.Items["SiteSettings"] = site;
            }
            return site;
        }

        /// <summary>The page named by the query string's (first) pageid, else the site's first page.</summary>
        public static PageSettings GetCurrentPage()
        {
            HttpContext context = HttpContext.Current;
            PageSettings page = context.Items["CurrentPage"] as PageSettings;
            if (page != null) { return page; }
            SiteSettings site = GetCurrentSiteSettings();
            int pageId = WebUtils.ParseInt32FromQueryString("pageid", -1);
            if (pageId == -1)
            {
                System.Data.DataTable pages = PageSettings.GetPages(site.SiteId);
                if (pages.Rows.Count > 0) { pageId = (int)pages.Rows[0]["pageid"]; }
            }
            page = new PageSettings(site.SiteId, pageId);
            context.Items["CurrentPage"] = page;
            return page;
        }
    }

    public static class WebUser
    {
        public static bool IsAdmin { get { return IsInRoles("Admins"); } }

        public static bool IsAdminOrContentAdmin { get { return IsInRoles("Admins;Content Administrators"); } }

        public static bool IsAdminOrContentAdminOrContentPublisher { get { return IsInRoles("Admins;Content Administrators;Content Publishers"); } }

        /// <summary>Admins, or a user in the page's or the module's edit roles.</summary>
        public static bool HasEditPermissions(int siteId, int moduleId, int pageId)
        {
            if (IsAdmin) { return true; }
            PageSettings page = new PageSettings(siteId, pageId);
            if (page.PageId == -1 || !page.ContainsModule(moduleId)) { return false; }
            Module module = Module.Load(moduleId);
            return IsInRoles(page.EditRoles) || (module != null && IsInRoles(module.EditRoles));
        }

        /// <summary>True when the user is in one of the ';'-separated roles; "All Users" means everyone.</summary>
        public static bool IsInRoles(string roles)
        {
            HttpContext context = HttpContext.Current;
            foreach (string role in (roles ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = role.Trim();
                if (name == "All Users") { return true; }
                if (context != null && context.User != null && context.User.Identity.IsAuthenticated && context.User.IsInRole(name)) { return true; }
            }
            return false;
        }
    }

    /// <summary>Called when a module is deleted. web.config: appSettings key "ContentDeleteHandler:{feature guid}",
    /// value "Type, Assembly" (several separated by ';').</summary>
    public abstract class ContentDeleteHandlerProvider
    {
        public abstract void DeleteContent(int moduleId, Guid moduleGuid);

        internal static List<ContentDeleteHandlerProvider> ForFeature(Guid featureGuid)
        {
            return Providers.Create<ContentDeleteHandlerProvider>("ContentDeleteHandler:" + featureGuid);
        }
    }

    /// <summary>Called before a site is deleted. web.config: appSettings key "SitePreDeleteHandlers", value
    /// "Type, Assembly" (several separated by ';').</summary>
    public abstract class SitePreDeleteHandlerProvider
    {
        public abstract void DeleteSiteContent(int siteId);

        internal static List<SitePreDeleteHandlerProvider> All()
        {
            return Providers.Create<SitePreDeleteHandlerProvider>("SitePreDeleteHandlers");
        }
    }

    public abstract class IndexBuilderProvider
    {
        /// <summary>The name it is registered under.</summary>
        public string Name { get; internal set; }

        public abstract void ContentChangedHandler(object sender, ContentChangedEventArgs e);
    }

    /// <summary>Records each changed item (its Guid property) in the host's indexing queue, mp_indexingqueue.</summary>
    public class QueueIndexBuilderProvider : IndexBuilderProvider
    {
        public override void ContentChangedHandler(object sender, ContentChangedEventArgs e)
        {
            System.Reflection.PropertyInfo guid = sender == null ? null : sender.GetType().GetProperty("Guid");
            Db.Execute("insert into mp_indexingqueue (providername, itemguid, isdeleted) values (@name, @item, @deleted)",
                "@name", Name, "@item", guid == null ? null : guid.GetValue(sender, null), "@deleted", e.IsDeleted);
        }
    }

    public class IndexBuilderProviderCollection
    {
        private readonly Dictionary<string, IndexBuilderProvider> providers = new Dictionary<string, IndexBuilderProvider>();

        internal IndexBuilderProviderCollection()
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                if (!key.StartsWith("IndexBuilderProvider:", StringComparison.Ordinal)) { continue; }
                foreach (IndexBuilderProvider p in Providers.Create<IndexBuilderProvider>(key))
                {
                    p.Name = key.Substring("IndexBuilderProvider:".Length);
                    providers[p.Name] = p;
                }
            }
        }

        /// <summary>The provider registered under the name, or null.</summary>
        public IndexBuilderProvider this[string name]
        {
            get { IndexBuilderProvider p; return providers.TryGetValue(name, out p) ? p : null; }
        }
    }

    /// <summary>Index builders. web.config: appSettings key "IndexBuilderProvider:{name}", value "Type, Assembly".</summary>
    public static class IndexBuilderManager
    {
        private static IndexBuilderProviderCollection providers;

        public static IndexBuilderProviderCollection Providers
        {
            get { return providers ?? (providers = new IndexBuilderProviderCollection()); }
        }
    }

    internal static class Providers
    {
        /// <summary>An instance of each type named in the appSettings value of the key.</summary>
        internal static List<T> Create<T>(string appSettingsKey) where T : class
        {
            List<T> list = new List<T>();
            foreach (string typeName in (ConfigurationManager.AppSettings[appSettingsKey] ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add((T)Activator.CreateInstance(Type.GetType(typeName.Trim(), true)));
            }
            return list;
        }
    }
}
