/*
 * A module control that writes a tag cloud of product links into a literal. LoadSettings runs
 * first, because the repository query takes its page size from the config built there. The
 * products returned are shuffled, with each one keeping its original list index. One anchor is
 * then emitted per product, and its CSS class carries that index.
 */
namespace eStore.UI
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Web.UI.WebControls;
    using eStore.Business;
    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using mojoPortal.Web;
    using mojoPortal.Web.Controls;
    using mojoPortal.Web.UI;
    using System.Web.UI;
    using System.Globalization;

    public class eStoreProductTagModule : SiteModuleControl
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom TitleControl;
        protected mojoPanel MojoPanel1;
        protected Literal ltrTag;
        protected CornerRounderBottom cbottom1;
        protected eStore.Business.Store store;

        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        protected eStoreConfiguration config = new eStoreConfiguration();
        private int loadedStoreModuleId = -1;
        readonly eStoreDB repository = new eStoreDB();


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnableViewState = false;
            Load += new EventHandler(Page_Load);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateControls();
        }

        private void PopulateControls()
        {
            PopulateTag();
        }

        private void PopulateTag()
        {
            System.Text.StringBuilder tags = new System.Text.StringBuilder();

            List<ud_eStoreProduct> productList = repository.GetProductTags(config.PageSizeSetting);
            //random number
            Dictionary<ud_eStoreProduct, int> pro_number = new Dictionary<ud_eStoreProduct, int>();
            // Products are dictionary keys, so list entries must be distinct. Each pass draws
            // random indexes until it hits a product not yet added, then records that index as the
            // value.
            for (int i = 0; i < productList.Count; i++)
            {
                Random rd = new Random();
                int random = rd.Next(productList.Count);
                ud_eStoreProduct product = productList[random];
                while (pro_number.ContainsKey(product) == true)
                {
                    random = rd.Next(productList.Count);
                    product = productList[random];
                }
                pro_number.Add(product, random);
            }

            foreach (KeyValuePair<ud_eStoreProduct, int> item in pro_number)
            {
                // Every "~" is stripped, so an app-relative URL such as "~/shop/item" becomes
                // "/shop/item" before SiteRoot is prefixed.
                string fix = item.Key.Url.Contains("~") ? item.Key.Url.Replace("~", string.Empty) : item.Key.Url;
                // The class number is the product's position in productList, so index 3 gives
                // "tagitem tag3". The href is attribute-encoded and the name is HTML-encoded.
                tags.Append("<a class='tagitem tag" + item.Value + "' href='" + System.Web.HttpUtility.HtmlAttributeEncode(SiteRoot + fix) + "'>" + System.Web.HttpUtility.HtmlEncode(item.Key.Name) + "</a>");
            }
            ltrTag.Text = tags.ToString();
        }

        private void LoadSettings()
        {
            config = new eStoreConfiguration(this.Settings);
            siteSettings = CacheHelper.GetCurrentSiteSettings();

            string eStoreLoaderSelector = config.EStoreLoaderSelectorSetting;

            // A selector value of "moduleId-pageId", such as "12-5", yields store module id 12. An
            // empty setting keeps -1.
            if (!eStoreLoaderSelector.Equals(string.Empty))
            {
                int.TryParse(eStoreLoaderSelector.Remove(eStoreLoaderSelector.IndexOf("-")), out loadedStoreModuleId);
            }

            store = new eStore.Business.Store(siteSettings.SiteGuid, loadedStoreModuleId);
            pnlContainer.CssClass = config.CustomCssClassSetting;
        }
    }
}
