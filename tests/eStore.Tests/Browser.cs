using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace eStore.Tests
{
    /// <summary>A page as the browser got it: status, address after redirects, and the HTML.</summary>
    public class WebPage
    {
        public HttpStatusCode Status;
        public Uri Url;
        public string Html;

        /// <summary>The full form name of the control whose id ends with id (ctl00$mainContent$txtName for "txtName").</summary>
        public string Name(string id)
        {
            string name = "([^\"'&]*\\$" + Regex.Escape(id) + "|" + Regex.Escape(id) + ")";
            Match m = Regex.Match(Html, "name=\"" + name + "\"|__doPostBack\\((?:'|&#39;)" + name + "(?:'|&#39;)");
            if (!m.Success) { throw new InvalidOperationException("no control " + id + " on " + Url); }
            return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
        }

        /// <summary>What a browser posts for the form as it stands: hidden and text fields, text areas less the one line break
        /// after their tag, checked boxes, selected options.</summary>
        public Dictionary<string, string> Form()
        {
            var fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
                if (name == null || type == "submit" || type == "image" || type == "button" || type == "file") { continue; }
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, "\\bchecked\\b")) { continue; }
                fields[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name != null) { fields[name] = WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "^\r?\n", "")); }
            }
            foreach (Match m in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Groups[1].Value, "name");
                MatchCollection options = Regex.Matches(m.Groups[2].Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase);
                Match chosen = options.Cast<Match>().FirstOrDefault(o => o.Value.Contains("selected")) ?? options.Cast<Match>().FirstOrDefault();
                if (name != null && chosen != null) { fields[name] = WebUtility.HtmlDecode(Attr(chosen.Value, "value") ?? ""); }
            }
            return fields;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\b" + name + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }

        /// <summary>Where the (first) form posts to.</summary>
        public Uri Action()
        {
            Match m = Regex.Match(Html, "<form\\b[^>]*>", RegexOptions.IgnoreCase);
            return new Uri(Url, WebUtility.HtmlDecode(Attr(m.Value, "action") ?? Url.PathAndQuery));
        }
    }

    /// <summary>
    /// A browser for the running site: keeps cookies, follows redirects, and posts forms back with their
    /// hidden fields as WebForms expects. Field keys may be control ids (the end of the form name).
    /// </summary>
    public class Browser
    {
        private readonly HttpClient client;

        public Browser(bool followRedirects = true)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = followRedirects });
            // As Chromium sends it: the site then renders its browser-side checks (validators) too.
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/156.0.0.0 Safari/537.36");
        }

        public WebPage Get(string path)
        {
            return Read(client.GetAsync(Site.Url(path)).Result);
        }

        /// <summary>Posts the page's form with the given fields set; button is the id of the clicked button, if any.</summary>
        public WebPage Post(WebPage page, string button, IDictionary<string, string> fields = null, IDictionary<string, string> files = null)
        {
            Dictionary<string, string> form = page.Form();
            if (button != null) { form[page.Name(button)] = "x"; }
            foreach (var field in fields ?? new Dictionary<string, string>())
            {
                form[field.Key.Contains("$") || field.Key.StartsWith("__") ? field.Key : page.Name(field.Key)] = field.Value;
            }
            if (files == null)
            {
                return Read(client.PostAsync(page.Action(), new FormUrlEncodedContent(form)).Result);
            }
            var content = new MultipartFormDataContent();
            foreach (var field in form) { content.Add(new StringContent(field.Value), field.Key); }
            foreach (var file in files)
            {
                content.Add(new ByteArrayContent(File.ReadAllBytes(file.Value)), page.Name(file.Key), Path.GetFileName(file.Value));
            }
            return Read(client.PostAsync(page.Action(), content).Result);
        }

        /// <summary>What __doPostBack does for a link button or an auto-postback control with the given id.</summary>
        public WebPage PostBack(WebPage page, string target, string argument = "", IDictionary<string, string> fields = null)
        {
            var all = new Dictionary<string, string>(fields ?? new Dictionary<string, string>());
            all["__EVENTTARGET"] = page.Name(target);
            all["__EVENTARGUMENT"] = argument;
            return Post(page, null, all);
        }

        public WebPage SignIn(string email, string password)
        {
            WebPage login = Get("/Secure/Login.aspx");
            return Post(login, "btnLogin", new Dictionary<string, string> { { "txtEmail", email }, { "txtPassword", password } });
        }

        public static Browser Admin() { var b = new Browser(); b.SignIn("admin@estore.example", "admin123"); return b; }

        public static Browser Customer() { var b = new Browser(); b.SignIn("customer@estore.example", "customer123"); return b; }

        private static WebPage Read(HttpResponseMessage response)
        {
            return new WebPage { Status = response.StatusCode, Url = response.RequestMessage.RequestUri, Html = response.Content.ReadAsStringAsync().Result };
        }
    }
}
