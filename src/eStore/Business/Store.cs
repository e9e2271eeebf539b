using System;

namespace eStore.Business
{
    /// <summary>The store of one store module; Guid stays empty when the module has none.</summary>
    public class Store
    {
        public Store(Guid siteGuid, int moduleId)
        {
            Db.Load(this, "select * from ud_eStoreStore where siteguid = @site and moduleid = @module",
                "site", siteGuid, "module", moduleId);
        }

        public Guid Guid { get; private set; }
        public Guid ModuleGuid { get; private set; }
        public string Name { get; private set; }
        public bool IsClosed { get; private set; }
        public string ClosedMessage { get; private set; }

        /// <summary>
        /// Removes the module's store and everything in it: products with their values, images and
        /// cart items, carts, orders, and the module's categories and properties.
        /// </summary>
        public static void DeleteByModule(int moduleId)
        {
            Delete("@module", "module", moduleId);
        }

        /// <summary>Removes the stores of the site's modules (while the site still exists).</summary>
        public static void DeleteBySite(int siteId)
        {
            Delete("select s.moduleid from ud_eStoreStore s join mp_sites site on site.siteguid = s.siteguid"
                + " where site.siteid = @site", "site", siteId);
        }

        private static void Delete(string modules, params object[] args)
        {
            Db.Execute("delete from ud_eStoreProperty where moduleid in (" + modules + ");"
                + " delete from ud_eStoreCategory where moduleid in (" + modules + ");"
                + " delete from ud_eStoreStore where moduleid in (" + modules + ")", args);
        }
    }
}
