// Host stand-in: the CMS's HTTP module. It rewrites friendly URLs (mp_friendlyurls) to their real URL with the
// request's own query string appended, and gives the signed-in user the roles of its row in mp_users.
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;

namespace mojoPortal.Web
{
    public class HostHttpModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.BeginRequest += RewriteFriendlyUrl;
            app.PostAuthenticateRequest += SetRoles;
        }

        public void Dispose()
        {
        }

        /// <summary>A path ending in "/" or ".aspx" that is no file of the site and is found in the table goes to
        /// its real URL; so "/store.aspx?pageid=5" becomes "~/Default.aspx?pageid=9&amp;pageid=5".</summary>
        private static void RewriteFriendlyUrl(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            string path = context.Request.Path;
            if (!(path.EndsWith("/", StringComparison.Ordinal) || path.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))) { return; }
            if (File.Exists(context.Request.PhysicalPath)) { return; }
            string file = FindIgnoringCase(context.Request.PhysicalApplicationPath, path);
            if (file != null)
            {
                context.RewritePath(file + context.Request.Url.Query, false);
                return;
            }
            string realUrl = FriendlyUrl.GetRealUrl(CacheHelper.GetCurrentSiteSettings().SiteId, path);
            if (realUrl == null) { return; }
            string query = context.Request.Url.Query.TrimStart('?');
            if (query.Length > 0) { realUrl += (realUrl.Contains("?") ? "&" : "?") + query; }
            context.RewritePath(realUrl, false);
        }

        /// <summary>The site's file at this path in any letter case, as "~/eStore/BankList.aspx" for
        /// "/estore/banklist.aspx" (the plug-in links both /eStore/ and /estore/), or null.</summary>
        private static string FindIgnoringCase(string folder, string path)
        {
            string virtualPath = "~";
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string match = Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName)
                    .FirstOrDefault(n => string.Equals(n, part, StringComparison.OrdinalIgnoreCase)) : null;
                if (match == null) { return null; }
                folder = Path.Combine(folder, match);
                virtualPath += "/" + match;
            }
            return File.Exists(folder) ? virtualPath : null;
        }

        private static void SetRoles(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (context.User == null || !context.User.Identity.IsAuthenticated) { return; }
            SiteUser user = SiteUser.GetByEmail(CacheHelper.GetCurrentSiteSettings().SiteId, context.User.Identity.Name);
            if (user == null)
            {
                FormsAuthentication.SignOut();
                context.User = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
                return;
            }
            context.Items["SiteUser"] = user;
            context.User = new GenericPrincipal(context.User.Identity, user.Roles.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
