using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace eStore.Tests
{
    /// <summary>Where the running site is: the test command starts it on ESTORE_PORT (default 8080).</summary>
    public static class Site
    {
        public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("ESTORE_PORT") ?? "8080");

        public static string Url(string path) { return Root + path; }

        /// <summary>The mails the site has written to its pickup folder (site/mail): headers, then the body decoded.</summary>
        public static IEnumerable<string> Mails()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../site/mail");
            return Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText).Select(m => !m.Contains("Content-Transfer-Encoding: base64") ? m
                : m + Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(m.Substring(m.IndexOf("base64") + 6), "\\s", ""))));
        }
    }
}
