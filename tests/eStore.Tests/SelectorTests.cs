/*
 * Tests the store selector setting and the module and site delete pages in the running site.
 * StoreModule builds a store module alone on a page with a category, a product and content meta.
 * Rows counts what a store leaves behind. The delete tests compare a removed store with one that
 * must stay at 1,1,1,1. Module 2's selector value is stored as module-page, and each test that
 * saves it sets it back to 1-9 in finally.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace eStore.Tests
{
    /// <summary>What the host calls: the store selector setting, and the delete handlers of a module and of the site.</summary>
    public class SelectorTests
    {
        /// <summary>
        /// Reads module 2's selector value, for example 1-9 for module 1 on page 9.
        /// </summary>
        private const string Setting = "select settingvalue from mp_modulesettings where moduleid = 2 and settingname = 'eStoreLoaderSelectorSetting'";

        /// <summary>A store module alone on a page of the same id, with a category, a product and the product's content meta.</summary>
        private static (Guid store, int module, Guid moduleGuid, string category) StoreModule()
        {
            var (store, module) = Db.Store();
            Guid moduleGuid = Guid.NewGuid();
            string category = Db.Unique("cat");
            Db.Insert("mp_pages", "pageid", "pageid", module, "pageguid", Guid.NewGuid(), "siteid", 1, "pagename", "Store " + module,
                "sortorder", 100);
            Db.Insert("mp_modules", "moduleid", "moduleid", module, "moduleguid", moduleGuid, "siteid", 1, "featureguid",
                new Guid("699c9a81-3238-4b6b-840a-771efd8d3b63"), "featurename", "eStore", "moduletitle", "Store " + module,
                "controlsrc", "~/eStore/Modules/eStoreModule.ascx");
            Db.Insert("mp_pagemodules", "pageid", "pageid", module, "moduleid", module, "panename", "center");
            Guid product = Db.Product(store, Db.Category(module, category), Db.Unique("product"), 10);
            Db.Insert("mp_contentmeta", "guid", "guid", Guid.NewGuid(), "siteguid", Db.SiteGuid, "moduleguid", moduleGuid, "contentguid", product);
            return (store, module, moduleGuid, category);
        }

        /// <summary>The numbers of the store's store rows, products, categories and content meta.</summary>
        private static string Rows((Guid store, int module, Guid moduleGuid, string category) s)
        {
            // concat_ws joins the counts of store rows, products, categories and meta into a
            // string such as 1,1,1,1.
            return (string)Db.Scalar("select concat_ws(',', (select count(*) from ud_eStoreStore where guid = @s),"
                + " (select count(*) from ud_eStoreProduct where storeguid = @s), (select count(*) from ud_eStoreCategory where moduleid = @m),"
                + " (select count(*) from mp_contentmeta where moduleguid = @g))", "s", s.store, "m", s.module, "g", s.moduleGuid);
        }

        [Fact]
        public void AWidgetShowsTheStorePickedInItsSettings()
        {
            var other = StoreModule();
            Browser admin = Browser.Admin();
            try
            {
                // Saving module 2's settings with the new store picked must store module-page,
                // here the same number twice.
                WebPage reopened = admin.Post(admin.Get("/Admin/ModuleSettings.aspx?mid=2&pageid=9"), "btnSave",
                    new Dictionary<string, string> { { "ddlModule", other.module.ToString() } });
                Assert.Equal(other.module + "-" + other.module, Db.Scalar(Setting));
                Assert.Contains("<option selected=\"selected\" value=\"" + other.module + "\">", reopened.Html);
                // The menu module (2, left of page 9) lists the picked store's categories.
                Assert.Contains(other.category, admin.Get("/Default.aspx?pageid=9").Html);
            }
            finally { Db.Scalar("update mp_modulesettings set settingvalue = '1-9' where moduleid = 2 and settingname = 'eStoreLoaderSelectorSetting'"); }
        }

        [Fact]
        public void TheSettingSavesAStoreOnNoPageAndNothingWhenTheSiteHasNoStore()
        {
            var loose = StoreModule();
            // Without its page row the module is on no page, so the saved value ends in -1, for
            // example 15--1 for module 15.
            Db.Scalar("delete from mp_pagemodules where moduleid = @m", "m", loose.module);
            Guid aside = Guid.NewGuid();
            Browser admin = Browser.Admin();
            try
            {
                admin.Post(admin.Get("/Admin/ModuleSettings.aspx?mid=2&pageid=9"), "btnSave",
                    new Dictionary<string, string> { { "ddlModule", loose.module.ToString() } });
                Assert.Equal(loose.module + "--1", Db.Scalar(Setting));
                // With no store module in the site the list is empty, and the save stores no store.
                Db.Scalar("update mp_modules set featureguid = @a where featureguid = '699c9a81-3238-4b6b-840a-771efd8d3b63'", "a", aside);
                admin.Post(admin.Get("/Admin/ModuleSettings.aspx?mid=2&pageid=9"), "btnSave");
                Assert.Equal("", Db.Scalar(Setting));
            }
            finally
            {
                Db.Scalar("update mp_modules set featureguid = '699c9a81-3238-4b6b-840a-771efd8d3b63' where featureguid = @a", "a", aside);
                Db.Scalar("update mp_modulesettings set settingvalue = '1-9' where moduleid = 2 and settingname = 'eStoreLoaderSelectorSetting'");
            }
        }

        [Fact]
        public void DeletingAStoreModuleRemovesItsStoreDataAndMeta()
        {
            var gone = StoreModule();
            var kept = StoreModule();
            Browser admin = Browser.Admin();
            // Deleting the module from its settings page must take its store, products, categories
            // and meta with it, while the other store keeps all four.
            admin.Post(admin.Get("/Admin/ModuleSettings.aspx?mid=" + gone.module + "&pageid=" + gone.module), "btnDelete");
            Assert.Equal("0,0,0,0", Rows(gone));
            Assert.Equal("1,1,1,1", Rows(kept));
        }

        [Fact]
        public void DeletingTheSiteRemovesItsStoresOnly()
        {
            var gone = StoreModule();
            var kept = StoreModule();
            // The site's other stores (the seeded one too) stand in another site meanwhile, so they and their rows stay.
            Guid otherSite = Guid.NewGuid();
            // Every store of the site except gone moves to a new site guid, so deleting the site
            // can reach only gone. finally moves them back.
            Db.Scalar("update ud_eStoreStore set siteguid = @o where siteguid = @s and guid <> @g", "o", otherSite, "s", Db.SiteGuid, "g", gone.store);
            try
            {
                Browser admin = Browser.Admin();
                admin.Post(admin.Get("/Admin/DeleteSite.aspx"), "btnDeleteSite");
                // Only the first three counts of the deleted store are checked; the meta count is
                // left unchecked.
                Assert.StartsWith("0,0,0,", Rows(gone));
                Assert.Equal("1,1,1,1", Rows(kept));
            }
            finally { Db.Scalar("update ud_eStoreStore set siteguid = @s where siteguid = @o", "o", otherSite, "s", Db.SiteGuid); }
        }
    }
}
