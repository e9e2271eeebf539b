/*
 * Plugs store cleanup into site deletion by handing the site id to Store.DeleteBySite.
 */
using eStore.Business;
using log4net;
using mojoPortal.Business.WebHelpers;
namespace Belsavio.UI
{
    public class SitePreDeleteeStoreHandler : SitePreDeleteHandlerProvider
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SitePreDeleteeStoreHandler));
        public SitePreDeleteeStoreHandler()
        {
        }
        /// <summary>
        /// The id is passed through unchecked; the business layer does all the deleting.
        /// </summary>
        public override void DeleteSiteContent(int siteId)
        {
            Store.DeleteBySite(siteId);
        }
    }
}
