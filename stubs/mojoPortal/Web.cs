// Host stand-in: site-level services of the CMS (current user, redirects, titles, mail, message templates,
// friendly URL suggestions, the page's script includes).
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Data;
using mojoPortal.Net;
using mojoPortal.Web.Editor;
using mojoPortal.Web.Framework;

namespace mojoPortal.Net
{
    /// <summary>The SMTP server from web.config's system.net/mailSettings/smtp.</summary>
    public class SmtpSettings
    {
        private readonly SmtpSection section = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;

        internal SmtpSettings()
        {
            SmtpNetworkElement network = section == null ? null : section.Network;
            Server = network == null || string.IsNullOrEmpty(network.Host) ? "localhost" : network.Host;
            Port = network == null || network.Port <= 0 ? 25 : network.Port;
            User = network == null ? null : network.UserName;
            Password = network == null ? null : network.Password;
            RequiresAuthentication = !string.IsNullOrEmpty(User);
        }

        public string Server { get; private set; }
        public int Port { get; private set; }
        public bool RequiresAuthentication { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }

        /// <summary>A client set up from the section, its delivery method and pickup folder included (Mono's
        /// SmtpClient does not read them itself).</summary>
        internal SmtpClient CreateClient()
        {
            SmtpClient client = new SmtpClient(Server, Port);
            if (section != null)
            {
                client.DeliveryMethod = section.DeliveryMethod;
                client.PickupDirectoryLocation = section.SpecifiedPickupDirectory.PickupDirectoryLocation;
            }
            if (RequiresAuthentication) { client.Credentials = new NetworkCredential(User, Password); }
            return client;
        }
    }
}

namespace mojoPortal.Web
{
    public static class Center
    {
        /// <summary>No extra span for the center column (see mojoBasePage.LoadSideContent).</summary>
        public const int Pane0 = 0;
    }

    /// <summary>A mail to send; QueueTask queues it and WebTaskManager.StartOrResumeTasks sends the queue.</summary>
    public class EmailMessageTask
    {
        private static readonly ConcurrentQueue<EmailMessageTask> queue = new ConcurrentQueue<EmailMessageTask>();
        private readonly SmtpSettings smtpSettings;

        public EmailMessageTask(SmtpSettings smtpSettings)
        {
            this.smtpSettings = smtpSettings;
        }

        public string EmailFrom { get; set; }
        public string EmailTo { get; set; }
        public string EmailBcc { get; set; }
        public string EmailFromAlias { get; set; }
        public string Subject { get; set; }
        public string TextBody { get; set; }
        public string HtmlBody { get; set; }
        public Guid SiteGuid { get; set; }
        /// <summary>The encoding's name, e.g. "utf-8".</summary>
        public string PreferredEncoding { get; set; }

        public void QueueTask()
        {
            queue.Enqueue(this);
        }

        internal static void SendQueued()
        {
            EmailMessageTask task;
            while (queue.TryDequeue(out task)) { task.Send(); }
        }

        private void Send()
        {
            Encoding encoding = string.IsNullOrEmpty(PreferredEncoding) ? Encoding.UTF8 : Encoding.GetEncoding(PreferredEncoding);
            using (MailMessage mail = new MailMessage())
            using (SmtpClient smtp = smtpSettings.CreateClient())
            {
                mail.From = new MailAddress(EmailFrom, EmailFromAlias ?? string.Empty, encoding);
                foreach (string to in (EmailTo ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)) { mail.To.Add(to.Trim()); }
                foreach (string bcc in (EmailBcc ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)) { mail.Bcc.Add(bcc.Trim()); }
                mail.Subject = Subject;
                mail.SubjectEncoding = encoding;
                mail.BodyEncoding = encoding;
                mail.IsBodyHtml = !string.IsNullOrEmpty(HtmlBody);
                mail.Body = mail.IsBodyHtml ? HtmlBody : TextBody;
                smtp.Send(mail);
            }
        }
    }

    public static class WebTaskManager
    {
        /// <summary>Sends every queued mail.</summary>
        public static void StartOrResumeTasks()
        {
            EmailMessageTask.SendQueued();
        }
    }

    public static class ResourceHelper
    {
        /// <summary>The folder of the mail templates.</summary>
        public const string MessageTemplateFolder = "~/Data/MessageTemplates/";

        /// <summary>The text of the template file "{culture name}-{file}" in the template folder, else of "{file}".</summary>
        public static string GetMessageTemplate(CultureInfo culture, string templateFile)
        {
            string folder = HttpContext.Current.Server.MapPath(MessageTemplateFolder);
            string path = Path.Combine(folder, culture.Name + "-" + templateFile);
            if (!File.Exists(path)) { path = Path.Combine(folder, templateFile); }
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }

    public static class WebConfigSettings
    {
        /// <summary>File name of the edit icon in Data/SiteImages/ (appSettings "EditContentImage").</summary>
        public static string EditContentImage { get { return ConfigurationManager.AppSettings["EditContentImage"] ?? "edit.gif"; } }

        /// <summary>File name of the delete icon in Data/SiteImages/ (appSettings "DeleteLinkImage").</summary>
        public static string DeleteLinkImage { get { return ConfigurationManager.AppSettings["DeleteLinkImage"] ?? "delete.gif"; } }
    }

    /// <summary>The page's script includes in the head: jQuery, jQuery UI and its style sheet.</summary>
    public class ScriptLoader : Control
    {
        /// <summary>The stand-in loads no outside media player; the flag is kept for callers.</summary>
        public bool IncludeYahooMediaPlayer { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<link rel=\"stylesheet\" type=\"text/css\" href=\"/ClientScript/jquery-ui.css\" />\n");
            writer.Write("<script type=\"text/javascript\" src=\"/ClientScript/jquery.js\"></script>\n");
            writer.Write("<script type=\"text/javascript\" src=\"/ClientScript/jquery-ui.js\"></script>\n");
        }
    }

    public static class SiteUtils
    {
        public static string FormatPageTitle(SiteSettings siteSettings, string topicTitle)
        {
            if (string.IsNullOrEmpty(topicTitle)) { return siteSettings.SiteName; }
            return topicTitle + " - " + siteSettings.SiteName;
        }

        public static CommerceConfiguration GetCommerceConfig()
        {
            return new CommerceConfiguration();
        }

        /// <summary>The absolute URL of the current CMS page (query pageid).</summary>
        public static string GetCurrentPageUrl()
        {
            return WebUtils.GetSiteRoot() + CacheHelper.GetCurrentPage().Url;
        }

        /// <summary>The signed-in user, or null.</summary>
        public static SiteUser GetCurrentSiteUser()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated) { return null; }
            SiteUser user = context.Items["SiteUser"] as SiteUser;
            if (user == null)
            {
                user = SiteUser.GetByEmail(CacheHelper.GetCurrentSiteSettings().SiteId, context.User.Identity.Name);
                context.Items["SiteUser"] = user;
            }
            return user;
        }

        public static string GetIP4Address()
        {
            string address = HttpContext.Current.Request.UserHostAddress ?? string.Empty;
            return address.StartsWith("::ffff:", StringComparison.Ordinal) ? address.Substring(7) : address;
        }

        public static string GetNavigationSiteRoot()
        {
            return WebUtils.GetSiteRoot();
        }

        /// <summary>The skin folder's URL, with a trailing slash: /Data/Skins/default/.</summary>
        public static string GetSkinBaseUrl()
        {
            return WebUtils.GetSiteRoot() + "/Data/Skins/default/";
        }

        public static SmtpSettings GetSmtpSettings()
        {
            return new SmtpSettings();
        }

        /// <summary>The server's offset from UTC in hours.</summary>
        public static double GetUserTimeOffset()
        {
            return GetUserTimeZone().GetUtcOffset(DateTime.UtcNow).TotalHours;
        }

        /// <summary>Users have no time zone of their own here: the server's.</summary>
        public static TimeZoneInfo GetUserTimeZone()
        {
            return TimeZoneInfo.Local;
        }

        /// <summary>Asks for the search index to be rebuilt (a row in mp_indexingqueue).</summary>
        public static void QueueIndexing()
        {
            Db.Execute("insert into mp_indexingqueue (providername) values ('all')");
        }

        public static void RedirectToAccessDeniedPage()
        {
            WebUtils.SetupRedirect(HttpContext.Current.Handler as Page, WebUtils.GetSiteRoot() + "/AccessDenied.aspx");
        }

        /// <summary>To the sign-in page, which comes back to this page afterwards.</summary>
        public static void RedirectToLoginPage(Control pageOrControl)
        {
            string url = FormsAuthentication.LoginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(HttpContext.Current.Request.RawUrl);
            WebUtils.SetupRedirect(pageOrControl, VirtualPathUtility.ToAbsolute(url.StartsWith("~") ? url : "~" + url));
        }

        public static void SetFormAction(Page page, string action)
        {
            if (page.Form != null) { page.Form.Action = action; }
        }

        /// <summary>The site's editor: a multi-line text box, 350 pixels high until the caller sets otherwise.</summary>
        public static void SetupEditor(EditorControl editor)
        {
            editor.WebEditor.Height = Unit.Pixel(350);
        }

        /// <summary>appSettings "SslIsAvailable" (default false).</summary>
        public static bool SslIsAvailable()
        {
            return ConfigHelper.GetBoolProperty("SslIsAvailable", false);
        }

        /// <summary>Sends a plain-HTTP request to the same URL over HTTPS.</summary>
        public static void ForceSsl()
        {
            HttpRequest request = HttpContext.Current.Request;
            if (request.IsSecureConnection) { return; }
            WebUtils.SetupRedirect(HttpContext.Current.Handler as Page, "https://" + request.Url.Host + request.RawUrl);
        }

        public static string SuggestFriendlyUrl(string pageName, SiteSettings siteSettings)
        {
            return FriendlyUrl.Suggest(siteSettings.SiteId, pageName);
        }

        public static bool UserIsSiteEditor()
        {
            return WebUser.IsInRoles("Admins;Content Administrators");
        }
    }
}
