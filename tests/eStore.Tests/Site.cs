using System;

namespace eStore.Tests
{
    /// <summary>Where the running site is: the test command starts it on ESTORE_PORT (default 8080).</summary>
    public static class Site
    {
        public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("ESTORE_PORT") ?? "8080");

        public static string Url(string path) { return Root + path; }
    }
}
