/*
 * Adds one unit of the product named in the query string to the shopper's cart, then sends the
 * shopper to the cart page. OnInit reads the query string before Page_Load runs. LoadSettings
 * finds the store only when the current page holds the module. With no store, or a closed one, the
 * shopper goes to the site root instead.
 */
using System;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;

namespace eStore.UI
{
    /// <summary>
    /// Adds one of the product to the shopper's cart of the store (made when missing) and goes to the cart.
    /// </summary>
    public class CartAddPage : mojoBasePage
    {
        protected int pageId = -1;
        protected int moduleId = -1;
        private Guid productGuid = Guid.Empty;
        private Store store;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            if ((store == null) || (store.IsClosed))
            {
                WebUtils.SetupRedirect(this, SiteRoot);
                return;
            }

            // A product that is not found keeps Guid.Empty as its StoreGuid, so only a product
            // whose StoreGuid equals this store's Guid is added. Either way the shopper lands on
            // the cart.
            if (new Product(productGuid).StoreGuid == store.Guid)
            {
                // Cart.AddProduct adds to what the cart already holds, so a cart with 2 of this
                // product then holds 3.
                StoreHelper.GetCart(store).AddProduct(productGuid, 1);
            }

            WebUtils.SetupRedirect(this, SiteRoot + "/eStore/Cart.aspx?pageid=" + pageId.ToInvariantString()
                + "&mid=" + moduleId.ToInvariantString());
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            productGuid = WebUtils.ParseGuidFromQueryString("Product", productGuid);
        }

        private void LoadSettings()
        {
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }
        }

        override protected void OnInit(EventArgs e)
        {
            // Runs before base.OnInit, so the ids are set before any later stage reads them.
            LoadParams();
            base.OnInit(e);
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
