// Host stand-in: the CMS's framework helpers (query string and settings parsing, config, cookies, text).
using System;
using System.Collections;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace mojoPortal.Web.Framework
{
    public static class WebUtils
    {
        private static string[] QueryValues(string paramName)
        {
            HttpContext context = HttpContext.Current;
            return context == null ? null : context.Request.QueryString.GetValues(paramName);
        }

        private static string QueryValue(string paramName, bool useLastIfMultiple)
        {
            string[] values = QueryValues(paramName);
            if (values == null || values.Length == 0) { return null; }
            return useLastIfMultiple ? values[values.Length - 1] : values[0];
        }

        /// <summary>The first value when the name comes more than once.</summary>
        public static int ParseInt32FromQueryString(string paramName, int defaultIfNotFound)
        {
            return ParseInt32FromQueryString(paramName, false, defaultIfNotFound);
        }

        public static int ParseInt32FromQueryString(string paramName, bool useLastIfMultiple, int defaultIfNotFound)
        {
            int result;
            return int.TryParse(QueryValue(paramName, useLastIfMultiple), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultIfNotFound;
        }

        public static Guid ParseGuidFromQueryString(string paramName, Guid defaultIfNotFound)
        {
            Guid result;
            return Guid.TryParse(QueryValue(paramName, false), out result) ? result : defaultIfNotFound;
        }

        public static string ParseStringFromQueryString(string paramName, string defaultIfNotFound)
        {
            return QueryValue(paramName, false) ?? defaultIfNotFound;
        }

        public static bool ParseBoolFromQueryString(string paramName, bool defaultIfNotFound)
        {
            bool result;
            return bool.TryParse(QueryValue(paramName, false), out result) ? result : defaultIfNotFound;
        }

        public static bool ParseBoolFromHashtable(Hashtable settings, string key, bool defaultIfNotFound)
        {
            bool result;
            return settings != null && bool.TryParse(settings[key] as string, out result) ? result : defaultIfNotFound;
        }

        public static int ParseInt32FromHashtable(Hashtable settings, string key, int defaultIfNotFound)
        {
            int result;
            return settings != null && int.TryParse(settings[key] as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultIfNotFound;
        }

        /// <summary>Scheme, host and port of the request (the site runs at /), without a trailing slash.</summary>
        public static string GetSiteRoot()
        {
            return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority);
        }

        /// <summary>The site root plus the application's virtual path, without a trailing slash.</summary>
        public static string GetApplicationRoot()
        {
            return GetSiteRoot() + HttpContext.Current.Request.ApplicationPath.TrimEnd('/');
        }

        /// <summary>Redirects once the current handler ends; the page itself is no longer rendered.</summary>
        public static void SetupRedirect(Control control, string redirectUrl)
        {
            HttpContext context = HttpContext.Current;
            if (control != null && control.Page != null) { control.Page.Visible = false; }
            context.Response.Redirect(redirectUrl, false);
            context.ApplicationInstance.CompleteRequest();
        }
    }

    public static class ConfigHelper
    {
        public static bool GetBoolProperty(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out result) ? result : defaultValue;
        }

        public static int GetIntProperty(string key, int defaultValue)
        {
            int result;
            return int.TryParse(ConfigurationManager.AppSettings[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }

    public static class CookieHelper
    {
        /// <summary>The cookie's value from the request, or null.</summary>
        public static string GetCookieValue(string cookieName)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[cookieName];
            return cookie == null ? null : HttpUtility.UrlDecode(cookie.Value);
        }

        /// <summary>Sets a site-wide cookie kept for a year.</summary>
        public static void SetCookie(string cookieName, string cookieValue)
        {
            HttpCookie cookie = new HttpCookie(cookieName, HttpUtility.UrlEncode(cookieValue))
            {
                Path = "/",
                Expires = DateTime.Now.AddYears(1)
            };
            HttpContext.Current.Response.Cookies.Set(cookie);
        }
    }

    public static class DateTimeHelper
    {
        public static DateTime ToLocalTime(DateTime utcDate, TimeZoneInfo timeZone)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDate, DateTimeKind.Utc), timeZone);
        }
    }

    public static class SecurityHelper
    {
        /// <summary>The text with every tag removed.</summary>
        public static string RemoveMarkup(string html)
        {
            return html == null ? string.Empty : Regex.Replace(html, "<[^>]*>", string.Empty);
        }
    }

    public static class StringHelper
    {
        /// <summary>Escapes double and single quotes for use inside an HTML attribute.</summary>
        public static string HtmlEscapeQuotes(string input)
        {
            return input == null ? string.Empty : input.Replace("\"", "&quot;").Replace("'", "&#39;");
        }
    }

    public static class UIHelper
    {
        public static string CreateExcerpt(string content, int length)
        {
            return CreateExcerpt(content, length, "...");
        }

        /// <summary>The content cut to at most length characters at a word boundary, with the suffix
        /// when it was cut.</summary>
        public static string CreateExcerpt(string content, int length, string suffix)
        {
            if (content == null || content.Length <= length) { return content ?? string.Empty; }
            int cut = content.LastIndexOf(' ', Math.Max(length - 1, 0));
            if (cut <= 0) { cut = length; }
            return content.Substring(0, cut).TrimEnd() + suffix;
        }

        public static string ToInvariantString(this int i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }
    }
}
