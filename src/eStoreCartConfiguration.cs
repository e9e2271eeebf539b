/*
 * Holds three string settings for the cart module, copied from a module settings hashtable and
 * exposed through read-only properties. Each value stays empty when its key is absent, and the
 * parameterless constructor leaves all three empty.
 */
namespace eStore.UI
{
    using System;
    using System.Collections;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using eStore.Business;
    using eStore.Helpers;
    using log4net;
    using mojoPortal.Business;
    using mojoPortal.Web;
    using mojoPortal.Web.Framework;
    using mojoPortal.Web.UI;

    public class eStoreCartConfiguration
    {
        private string eStoreLoaderSelectorSetting = string.Empty;
        private string customCssClassSetting = string.Empty;
        private string linkTextSetting = string.Empty;

        public eStoreCartConfiguration() { }

        public eStoreCartConfiguration(Hashtable settings)
        {
            this.LoadSettings(settings);
        }

        /// <summary>
        /// A null hashtable throws ArgumentException. Keys are matched exactly as written, and
        /// present values are copied through ToString.
        /// </summary>
        private void LoadSettings(Hashtable settings)
        {
            if (settings == null) { throw new ArgumentException("must pass in a hashtable of settings"); }

            if (settings.Contains("eStoreLoaderSelectorSetting")) { this.eStoreLoaderSelectorSetting = settings["eStoreLoaderSelectorSetting"].ToString(); }
            if (settings.Contains("CustomCssClassSetting")) { this.customCssClassSetting = settings["CustomCssClassSetting"].ToString(); }
            if (settings.Contains("LinkTextSetting")) { this.linkTextSetting = settings["LinkTextSetting"].ToString(); }
        }

        public string EStoreLoaderSelectorSetting { get { return eStoreLoaderSelectorSetting; } }
        public string CustomCssClassSetting { get { return customCssClassSetting; } }
        public string LinkTextSetting { get { return linkTextSetting; } }
    }
}
