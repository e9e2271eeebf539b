using System;
using System.Web.UI;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;

namespace eStore.UI.Controls
{
    /// <summary>
    /// A link to the cart page of the store module ModuleID on page PageID, with the number of items the
    /// shopper's cart in that store holds.
    /// </summary>
    public partial class CartLink : UserControl
    {
        public int ModuleID { get; set; } = -1;
        public int PageID { get; set; } = -1;
        public string LinkText { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Store store = new Store(CacheHelper.GetCurrentSiteSettings().SiteGuid, ModuleID);
            int items = 0;
            if (store.Guid != Guid.Empty && (StoreHelper.UserHasCartCookie(store.Guid) || Request.IsAuthenticated))
            {
                bool isDonation;
                new eStoreDB().GetCartProduct(StoreHelper.GetCart(store).CartGuid, out isDonation).ForEach(p => items += p.Quantity);
            }
            lnkCart.NavigateUrl = SiteUtils.GetNavigationSiteRoot() + "/eStore/Cart.aspx?pageid=" + PageID.ToInvariantString()
                + "&mid=" + ModuleID.ToInvariantString();
            lnkCart.Text = (string.IsNullOrEmpty(LinkText) ? Resources.eStoreResources.CartLink : LinkText) + " (" + items.ToInvariantString() + ")";
        }
    }
}
