// Host stand-in: the CMS's business objects (site, pages, modules, settings, users, friendly URLs, countries,
// tax classes, commerce report, commerce configuration), read from and written to the host's own tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using mojoPortal.Data;

namespace mojoPortal.Business
{
    /// <summary>
    /// This stub reads only a few columns of one site row, whereas mojoPortal's SiteSettings
    /// carries many more site properties than the ones set here.
    /// </summary>
    public class SiteSettings
    {
        internal SiteSettings(DataRow row)
        {
            SiteId = (int)row["siteid"];
            SiteGuid = (Guid)row["siteguid"];
            SiteName = (string)row["sitename"];
            DefaultEmailFromAddress = (string)row["defaultemailfromaddress"];
            DefaultFromEmailAlias = (string)row["defaultfromemailalias"];
            DefaultCountryGuid = row["defaultcountryguid"] is Guid ? (Guid)row["defaultcountryguid"] : Guid.Empty;
            CommerceReportViewRoles = (string)row["commercereportviewroles"];
            IsServerAdminSite = (bool)row["isserveradminsite"];
            CaptchaProvider = (string)row["captchaprovider"];
            RecaptchaPrivateKey = (string)row["recaptchaprivatekey"];
            RecaptchaPublicKey = (string)row["recaptchapublickey"];
        }

        /// <summary>The site (the stand-in serves the first one).</summary>
        internal static SiteSettings Load()
        {
            DataRow row = Db.Row("select * from mp_sites order by siteid limit 1");
            return row == null ? null : new SiteSettings(row);
        }

        public int SiteId { get; private set; }
        public Guid SiteGuid { get; private set; }
        public string SiteName { get; private set; }
        public Guid DefaultCountryGuid { get; private set; }
        public string CaptchaProvider { get; private set; }
        public string RecaptchaPrivateKey { get; private set; }
        public string RecaptchaPublicKey { get; private set; }
        public bool IsServerAdminSite { get; private set; }
        public string CommerceReportViewRoles { get; private set; }
        public string DefaultEmailFromAddress { get; private set; }
        public string DefaultFromEmailAlias { get; private set; }
    }

    public class PageSettings
    {
        public PageSettings(int siteId, int pageId)
        {
            DataRow row = Db.Row("select * from mp_pages where siteid = @siteid and pageid = @pageid", "@siteid", siteId, "@pageid", pageId);
            if (row == null) { return; }
            PageId = pageId;
            PageGuid = (Guid)row["pageguid"];
            PageName = (string)row["pagename"];
            Url = (string)row["url"];
            ViewRoles = (string)row["viewroles"];
            EditRoles = (string)row["editroles"];
        }

        /// <summary>-1 when no such page exists.</summary>
        public int PageId { get; private set; } = -1;
        public Guid PageGuid { get; private set; }
        public string PageName { get; private set; } = string.Empty;
        public string Url { get; private set; } = string.Empty;
        public string ViewRoles { get; private set; } = string.Empty;
        public string EditRoles { get; private set; } = string.Empty;

        public bool ContainsModule(int moduleId)
        {
            return Db.Scalar("select 1 from mp_pagemodules where pageid = @pageid and moduleid = @moduleid",
                "@pageid", PageId, "@moduleid", moduleId) != null;
        }

        /// <summary>The page's modules in one pane, in their order.</summary>
        internal List<Module> GetModules(string paneName)
        {
            List<Module> modules = new List<Module>();
            foreach (DataRow row in Db.Table("select m.* from mp_modules m join mp_pagemodules pm on pm.moduleid = m.moduleid"
                + " where pm.pageid = @pageid and pm.panename = @pane order by pm.moduleorder", "@pageid", PageId, "@pane", paneName).Rows)
            {
                modules.Add(new Module(row));
            }
            return modules;
        }

        /// <summary>Every page of the site, in menu order.</summary>
        internal static DataTable GetPages(int siteId)
        {
            return Db.Table("select pageid, pagename, url, viewroles from mp_pages where siteid = @siteid order by sortorder", "@siteid", siteId);
        }
    }

    public class Module
    {
        internal Module(DataRow row)
        {
            ModuleId = (int)row["moduleid"];
            ModuleGuid = (Guid)row["moduleguid"];
            FeatureGuid = (Guid)row["featureguid"];
            FeatureName = (string)row["featurename"];
            ModuleTitle = (string)row["moduletitle"];
            ControlSource = (string)row["controlsrc"];
            EditRoles = (string)row["editroles"];
        }

        /// <summary>The module, or null when there is none with this id.</summary>
        internal static Module Load(int moduleId)
        {
            DataRow row = Db.Row("select * from mp_modules where moduleid = @moduleid", "@moduleid", moduleId);
            return row == null ? null : new Module(row);
        }

        public int ModuleId { get; private set; }
        public Guid ModuleGuid { get; private set; }
        public Guid FeatureGuid { get; private set; }
        public string FeatureName { get; private set; }
        public string ModuleTitle { get; private set; }
        public string ControlSource { get; private set; }
        public string EditRoles { get; private set; }

        /// <summary>The pages that hold the module: columns PageID, PaneName, ModuleOrder.</summary>
        public static DataTable GetPageModulesTable(int moduleId)
        {
            return Db.Table("select pageid as \"PageID\", panename as \"PaneName\", moduleorder as \"ModuleOrder\""
                + " from mp_pagemodules where moduleid = @moduleid order by pageid", "@moduleid", moduleId);
        }

        /// <summary>Deletes the module with its settings and its places on pages.</summary>
        internal static void Delete(int moduleId)
        {
            Db.Execute("delete from mp_modules where moduleid = @moduleid", "@moduleid", moduleId);
        }
    }

    public class ModuleSettings
    {
        public static Hashtable GetModuleSettings(int moduleId)
        {
            Hashtable settings = new Hashtable();
            foreach (DataRow row in GetSettingsTable(moduleId).Rows)
            {
                settings[row["settingname"]] = row["settingvalue"];
            }
            return settings;
        }

        /// <summary>Columns settingname, settingvalue, controlsrc (null when a text box edits the key).</summary>
        internal static DataTable GetSettingsTable(int moduleId)
        {
            return Db.Table("select settingname, settingvalue, controlsrc from mp_modulesettings where moduleid = @moduleid order by settingname",
                "@moduleid", moduleId);
        }

        internal static void UpdateModuleSetting(int moduleId, string name, string value)
        {
            Db.Execute("update mp_modulesettings set settingvalue = @value where moduleid = @moduleid and settingname = @name",
                "@value", value, "@moduleid", moduleId, "@name", name);
        }
    }

    /// <summary>
    /// This stub holds only the id, guid, name, e-mail and role list of a user, whereas
    /// mojoPortal's SiteUser also has members such as LoginName, FirstName and LastName, which are
    /// not present here.
    /// </summary>
    public class SiteUser
    {
        public SiteUser(SiteSettings settings, Guid userGuid)
            : this(Db.Row("select * from mp_users where siteid = @siteid and userguid = @userguid", "@siteid", settings.SiteId, "@userguid", userGuid))
        {
        }

        private SiteUser(DataRow row)
        {
            if (row == null) { return; }
            UserId = (int)row["userid"];
            UserGuid = (Guid)row["userguid"];
            Name = (string)row["name"];
            Email = (string)row["email"];
            Roles = (string)row["roles"];
        }

        /// <summary>The user with this e-mail, or null.</summary>
        internal static SiteUser GetByEmail(int siteId, string email)
        {
            DataRow row = Db.Row("select * from mp_users where siteid = @siteid and lower(email) = lower(@email)", "@siteid", siteId, "@email", email);
            return row == null ? null : new SiteUser(row);
        }

        /// <summary>The user whose e-mail and password match, or null.</summary>
        internal static SiteUser Login(int siteId, string email, string password)
        {
            DataRow row = Db.Row("select * from mp_users where siteid = @siteid and lower(email) = lower(@email) and password = @password",
                "@siteid", siteId, "@email", email, "@password", password);
            return row == null ? null : new SiteUser(row);
        }

        /// <summary>-1 when no such user exists.</summary>
        public int UserId { get; private set; } = -1;
        public Guid UserGuid { get; private set; }
        public string Name { get; private set; } = string.Empty;
        public string Email { get; private set; } = string.Empty;
        /// <summary>Role names separated by ';'.</summary>
        public string Roles { get; private set; } = string.Empty;
    }

    public class FriendlyUrl
    {
        public int SiteId { get; set; }
        public Guid SiteGuid { get; set; }
        public Guid PageGuid { get; set; }
        /// <summary>The path without the site root, e.g. "my-product.aspx".</summary>
        public string Url { get; set; }
        /// <summary>The real URL, e.g. "~/Default.aspx?pageid=9".</summary>
        public string RealUrl { get; set; }

        public void Save()
        {
            Db.Execute("insert into mp_friendlyurls (siteid, siteguid, pageguid, friendlyurl, realurl) values (@siteid, @siteguid, @pageguid, @url, @realurl)"
                + " on conflict (friendlyurl) do update set siteid = excluded.siteid, siteguid = excluded.siteguid, pageguid = excluded.pageguid, realurl = excluded.realurl",
                "@siteid", SiteId, "@siteguid", SiteGuid, "@pageguid", PageGuid, "@url", Url, "@realurl", RealUrl);
        }

        public static void DeleteByPageGuid(Guid pageGuid)
        {
            Db.Execute("delete from mp_friendlyurls where pageguid = @pageguid", "@pageguid", pageGuid);
        }

        /// <summary>The real URL for a path, or null. A leading '/' and letter case do not matter.</summary>
        internal static string GetRealUrl(int siteId, string path)
        {
            return Db.Scalar("select realurl from mp_friendlyurls where siteid = @siteid and lower(ltrim(friendlyurl, '/')) = lower(@path) limit 1",
                "@siteid", siteId, "@path", path.TrimStart('/')) as string;
        }

        /// <summary>A free friendly URL made of the words of a name, e.g. "Red Shoes" gives "red-shoes.aspx"
        /// (or "red-shoes-2.aspx" when that is taken).</summary>
        internal static string Suggest(int siteId, string name)
        {
            string normalized = (name ?? string.Empty).Normalize(NormalizationForm.FormD);
            StringBuilder plain = new StringBuilder();
            foreach (char c in normalized)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    plain.Append(c == 'đ' ? 'd' : c == 'Đ' ? 'D' : c);
                }
            }
            string slug = Regex.Replace(plain.ToString().ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
            if (slug.Length == 0) { slug = "page"; }
            string candidate = slug + ".aspx";
            for (int i = 2; GetRealUrl(siteId, candidate) != null; i++)
            {
                candidate = slug + "-" + i + ".aspx";
            }
            return candidate;
        }
    }

    public class GeoCountry
    {
        public GeoCountry(Guid countryGuid)
        {
            DataRow row = Db.Row("select * from mp_geocountries where guid = @guid", "@guid", countryGuid);
            if (row == null) { return; }
            Guid = countryGuid;
            Name = (string)row["name"];
            IsoCode2 = (string)row["isocode2"];
        }

        public Guid Guid { get; private set; }
        public string Name { get; private set; } = string.Empty;
        public string IsoCode2 { get; private set; } = string.Empty;
    }

    public class TaxClass
    {
        /// <summary>The site's tax classes: columns Guid, Title, Description.</summary>
        public static IDataReader GetBySite(Guid siteGuid)
        {
            return Db.Reader("select guid as \"Guid\", title as \"Title\", description as \"Description\" from mp_taxclasses"
                + " where siteguid = @siteguid order by title", "@siteguid", siteGuid);
        }
    }

    /// <summary>Sales rows of the site's store modules, one per order item.</summary>
    public class CommerceReport
    {
        /// <summary>Columns Y, M, Sales, newest month first.</summary>
        public static DataTable GetSalesByYearMonthBySite(Guid siteGuid)
        {
            return Db.Table("select extract(year from orderdateutc)::int as \"Y\", extract(month from orderdateutc)::int as \"M\", sum(subtotal) as \"Sales\""
                + " from mp_commercereport where siteguid = @siteguid group by 1, 2 order by 1 desc, 2 desc", "@siteguid", siteGuid);
        }

        public static decimal GetAllTimeRevenueBySite(Guid siteGuid)
        {
            return (decimal)Db.Scalar("select coalesce(sum(subtotal), 0) from mp_commercereport where siteguid = @siteguid", "@siteguid", siteGuid);
        }

        /// <summary>Columns ModuleGuid, ModuleTitle, Sales, highest first.</summary>
        public static IDataReader GetSalesGroupedByModule(Guid siteGuid)
        {
            return Db.Reader("select moduleguid as \"ModuleGuid\", max(moduletitle) as \"ModuleTitle\", sum(subtotal) as \"Sales\""
                + " from mp_commercereport where siteguid = @siteguid group by moduleguid order by 3 desc", "@siteguid", siteGuid);
        }

        /// <summary>Columns UserGuid, Name, Email, Sales, highest first.</summary>
        public static IDataReader GetSalesGroupedByUser(Guid siteGuid)
        {
            return Db.Reader("select userguid as \"UserGuid\", max(username) as \"Name\", max(useremail) as \"Email\", sum(subtotal) as \"Sales\""
                + " from mp_commercereport where siteguid = @siteguid group by userguid order by 4 desc", "@siteguid", siteGuid);
        }

        public static void DeleteOrder(Guid orderGuid)
        {
            Db.Execute("delete from mp_commercereport where orderguid = @orderguid", "@orderguid", orderGuid);
        }
    }

    /// <summary>File names of the commerce mail templates, read with ResourceHelper.GetMessageTemplate.</summary>
    public class CommerceConfiguration
    {
        public string DefaultConfirmationEmailSubjectTemplate2 { get { return "OrderConfirmationEmailSubject2.config"; } }
        public string DefaultConfirmationEmailTextBodyTemplate2 { get { return "OrderConfirmationEmailTextBody2.config"; } }
        public string DefaultConfirmationEmailTextBodyTemplate3 { get { return "OrderConfirmationEmailTextBody3.config"; } }
    }
}
