/*
 * Checks the rules of the data layer by calling eStoreDB, DBProperty, Cart, Order and StoreHelper
 * against the database, after seeding rows with Db. Most tests make a new store with its own
 * module id through Db.Store, so lists filtered by store or module see only their own rows. The
 * search and point-tier tests prefix names with a unique token instead, and paging and sorting run
 * on lists built in memory. Results are compared as names joined by commas, so the expected order
 * is asserted as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eStore.Business;
using eStore.Helpers;
using Xunit;

namespace eStore.Tests
{
    /// <summary>The rules of the data layer, through its classes against the database.</summary>
    public class DataTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// eStoreDB.
        /// </summary>
        private readonly eStoreDB db = new eStoreDB();

        /// <summary>
        /// Keeps list order, so an assert on the result also checks the order.
        /// </summary>
        private static string Names(IEnumerable<ud_eStoreProduct> products)
        {
            return string.Join(",", products.Select(p => p.Name));
        }

        [Fact]
        public void ProductListsHoldTheStoresVisibleProductsOfTheirKind()
        {
            var (store, module) = Db.Store();
            int cat = Db.Category(module, "c");
            // The sortrank1 values 1 to 3 give the order a,b,c that the general list is expected
            // in.
            Db.Product(store, cat, "a", 10, "isspecial", true, "sortrank1", 1);
            // b is the donation item, created a day later than the rest, which puts it first among
            // new products.
            Db.Product(store, cat, "b", 20, "isdonation", true, "sortrank1", 2, "created", DateTime.UtcNow.AddDays(1));
            Db.Product(store, cat, "c", 30, "viewcount", 5, "sortrank1", 3);
            // d is hidden. Although it is special and has the highest view count, it is missing
            // from every list except the by-module one.
            Db.Product(store, cat, "d", 40, "viewcount", 9, "isvisible", false, "isspecial", true);
            // e is deleted, so it is left out of the donation list even though it is flagged as a
            // donation.
            Db.Product(store, cat, "e", 50, "isdeleted", true, "isdonation", true);
            // f is in the same category but belongs to a second store, so it appears in none of
            // this store's lists.
            Db.Product(Db.Store().store, cat, "f", 60, "isspecial", true);
            int count;

            Assert.Equal("a,b,c", Names(db.GeteStoreProduct(store, out count)));
            Assert.Equal(3, count);
            Assert.Equal("a", Names(db.GeteStoreSpecialProduct(store, out count)));
            Assert.Equal(1, count);
            Assert.Equal("b", Names(db.GeteStoreDonationItems(store, out count)));
            Assert.Equal(1, count);
            // Only c shows as most viewed, because d has more views but is hidden.
            Assert.Equal("c", Names(db.GeteStoreMostViewItems(store, out count)));
            Assert.Equal(1, count);
            Assert.Equal("b", db.GeteStoreNewProduct(store, out count)[0].Name);
            Assert.Equal(3, count);
            // Sorted by name because this list's own order is not checked. It includes hidden d
            // and deleted e.
            Assert.Equal("a,b,c,d,e", Names(db.GeteStoreProductByModuleID(store, out count).OrderBy(p => p.Name)));
            Assert.Equal(5, count);
        }

        [Fact]
        public void CategoriesFormATreeWhoseListsHoldTheSubtree()
        {
            var (store, module) = Db.Store();
            // The tree is root > child > grand, plus "other" and "hidden" at the top level,
            // ordered by ordernumber 1, 2, 3.
            int root = Db.Category(module, "root", 0, "ordernumber", 1);
            int child = Db.Category(module, "child", root);
            int grand = Db.Category(module, "grand", child);
            int other = Db.Category(module, "other", 0, "ordernumber", 2, "requirecategoryid", child);
            Db.Category(module, "hidden", 0, "showinmenu", false, "ordernumber", 3);
            Guid p1 = Db.Product(store, root, "p1", 1);
            Db.Product(store, grand, "p2", 1);
            // p3's main category is "other", but its semicolon list also names child, which places
            // it inside root's subtree. p4 has only "other".
            Db.Product(store, other, "p3", 1, "categoriesid", other + ";" + child);
            Db.Product(store, other, "p4", 1);
            int count;
            int total = 0;

            // The products of the whole subtree under root: p1 directly, p2 through grand, and p3
            // through its list.
            Assert.Equal("p1,p2,p3", Names(db.GeteStoreProductByCatID(store, root, out count)));
            Assert.Equal(3, count);
            // Passing p1 leaves that product out, giving p2,p3 with a total of 2.
            Assert.Equal("p2,p3", Names(db.GeteStoreProduct(store, root, ref total, p1)));
            Assert.Equal(2, total);
            Assert.Equal("root,other", string.Join(",", db.GeteStoreRootCategoriesByModuleID(module).Select(c => c.Name)));
            // Passing false also returns the category with showinmenu off, so the count is 3
            // instead of 2.
            Assert.Equal(3, db.GeteStoreRootCategoriesByModuleID(module, false).Count);
            // Only direct children are returned, so grand is not included.
            Assert.Equal("child", db.GeteStoreChildCategoryByCatID(root).Single().Name);

            // After the delete, grand is moved up to root, which was child's parent, and other's
            // requirement on child is reset to 0.
            db.DeleteeStoreCategory(child);
            Assert.Null(db.GeteStoreCategoryByCatID(child));
            Assert.Equal(root, db.GeteStoreCategoryByCatID(grand).ParentID);
            Assert.Equal(0, db.GeteStoreCategoryByCatID(other).RequireCategoryID);
        }

        [Theory]
        [InlineData(1, 2, "a,b")]
        [InlineData(3, 2, "e")]
        [InlineData(4, 2, "")]
        [InlineData(0, 2, "a,b")]
        [InlineData(1, 9, "a,b,c,d,e")]
        public void APageIsCutFromPageOne(int page, int size, string expected)
        {
            // Pages start at 1. With five items and size 2, page 3 is "e" and page 4 is empty.
            // Page 0 gives the same as page 1, and a size of 9 returns everything.
            var products = "a,b,c,d,e".Split(',').Select(n => new ud_eStoreProduct { Name = n }).ToList();
            Assert.Equal(expected, Names(StoreHelper.GetPageByListProduct(products, page, size)));
        }

        [Theory]
        [InlineData("priceasc", "b,c,a")]
        [InlineData("pricedesc", "a,c,b")]
        [InlineData("nameasc", "a,b,c")]
        [InlineData("namedesc", "c,b,a")]
        [InlineData("viewmost", "b,c,a")]
        [InlineData("available", "c,a,b")]
        [InlineData("", "a,b,c")]
        public void SortingFollowsTheListsSortValues(string sort, string expected)
        {
            // viewmost sorts b(3), c(2), a(1). available sorts by MaxPerOrder descending: c(9),
            // a(5), b(-1). An empty sort value keeps the input order.
            var products = new List<ud_eStoreProduct>
            {
                new ud_eStoreProduct { Name = "a", Price = 30, ViewCount = 1, MaxPerOrder = 5 },
                new ud_eStoreProduct { Name = "b", Price = 10, ViewCount = 3, MaxPerOrder = -1 },
                new ud_eStoreProduct { Name = "c", Price = 20, ViewCount = 2, MaxPerOrder = 9 }
            };
            Assert.Equal(expected, Names(StoreHelper.ApplySearch(products, sort)));
        }

        [Theory]
        [InlineData("red", null, "p1,p2")]
        [InlineData("red", "L", "p1")]
        [InlineData("RED", null, "")]
        [InlineData(null, null, "p1,p2,p3")]
        public void PropertyFilterKeepsProductsMatchingEveryPair(string color, string size, string expected)
        {
            var (store, module) = Db.Store();
            int cat = Db.Category(module, "c");
            Guid colorGuid = Db.Property(module, cat, "Color"), sizeGuid = Db.Property(module, cat, "Size");
            foreach (var p in new[] { "p1 red L", "p2 red M", "p3 blue L" }.Select(s => s.Split(' ')))
            {
                Guid product = Db.Product(store, cat, p[0], 1);
                Db.Value(module, product, colorGuid, p[1]);
                Db.Value(module, product, sizeGuid, p[2]);
            }
            var filter = new Dictionary<string, string>();
            // The colour key is the Guid in upper case and still matches, so keys compare without
            // case. "RED" matches nothing, so values compare with case.
            if (color != null) filter.Add(colorGuid.ToString().ToUpperInvariant(), color);
            if (size != null) filter.Add(sizeGuid.ToString(), size);

            // Every pair in the filter must match. With no pairs, all products of the category are
            // returned.
            Assert.Equal(expected, Names(db.GetAllProductByPropertyValue(store, cat, filter)));
        }

        [Theory]
        [InlineData("", 0, 0, 0, "a,b,c")]
        [InlineData("", 1, 0, 0, "a,b")]
        [InlineData("", 0, 100000, 500000, "b")]
        [InlineData("", 0, -1, -1, "a,b,c")]
        [InlineData("c", 0, 0, 0, "c")]
        [InlineData("", 3, 0, 0, "c")]
        public void SearchFiltersByKeywordCategoryAndPriceBand(string keyword, int category, int start, int end, string expected)
        {
            // Every name starts with the token, so a keyword search finds only this test's
            // products, and the token is cut off before comparing.
            string token = Db.Unique("s");
            var (store, module) = Db.Store();
            int c1 = Db.Category(module, "c1"), c2 = Db.Category(module, "c2", c1), c3 = Db.Category(module, "c3");
            Db.Product(store, c1, token + "a", 50000);
            Db.Product(store, c2, token + "b", 200000);
            Db.Product(store, c3, token + "c", 800000);
            // d is in c1's price band but hidden, so it is never found.
            Db.Product(store, c1, token + "d", 200000, "isvisible", false);
            int count;

            // Index 0 passes category 0, which applies no category filter. c1 also finds b from
            // its child c2. The band 100000 to 500000 keeps only b, and both 0,0 and -1,-1 apply
            // no band.
            var found = db.SearcheStoreProduct(token + keyword, new[] { 0, c1, c2, c3 }[category], null, start, end, out count);
            Assert.Equal(expected, string.Join(",", found.Select(p => p.Name.Substring(token.Length))));
            Assert.Equal(found.Count, count);
        }

        [Fact]
        public void OrderNumbersSwapWithTheNeighbour()
        {
            var (store, module) = Db.Store();
            int cat = Db.Category(module, "c");
            // b, c and d share ordernumber 2, and the global property g, with category 0, is
            // listed with this category at 5.
            Guid a = Db.Property(module, cat, "a", "ordernumber", 1);
            Db.Property(module, cat, "b", "ordernumber", 2);
            Guid c = Db.Property(module, cat, "c", "ordernumber", 2);
            Db.Property(module, cat, "d", "ordernumber", 2);
            Db.Property(module, 0, "g", "ordernumber", 5, "isglobalproperty", true);
            var properties = new DBProperty();
            Func<string> order = () => string.Join(",", properties.GetAllByCategoryID(cat).Select(p => p.Property + p.OrderNumber));

            Assert.Equal("a1,b2,c2,d2,g5", order());
            // Increasing a swaps it with the next item b. The tied c and d are renumbered to 3 and
            // 4, but g keeps 5.
            properties.IncreaseOrderNumber(a);
            Assert.Equal("b1,a2,c3,d4,g5", order());
            properties.IncreaseOrderNumber(a);
            Assert.Equal("b1,c2,a3,d4,g5", order());
            // Decreasing moves an item up. A second decrease on the top item changes nothing.
            properties.DecreaseOrderNumber(c);
            Assert.Equal("c1,b2,a3,d4,g5", order());
            properties.DecreaseOrderNumber(c);
            Assert.Equal("c1,b2,a3,d4,g5", order());
        }

        [Fact]
        public void CartSumsItsItemsUntilCleared()
        {
            var (store, _) = Db.Store();
            // p is a donation item at 10 and q costs 5.
            Guid p = Db.Product(store, 0, Db.Unique("p"), 10, "isdonation", true), q = Db.Product(store, 0, Db.Unique("q"), 5);
            var cart = new Cart((Guid)Db.Insert("ud_eStoreCart", "cartguid", "cartguid", Guid.NewGuid(), "storeguid", store));
            cart.AddProduct(p, 2);
            cart.AddProduct(q, 1);
            // Adding p again adds to its quantity, 2+1=3, rather than adding a row. OrderBy(Price
            // < 10) puts p first, giving "3,1".
            cart.AddProduct(p, 1);
            bool donation;

            Assert.Equal("3,1", string.Join(",", db.GetCartProduct(cart.CartGuid, out donation).OrderBy(i => i.Price < 10).Select(i => i.Quantity)));
            Assert.True(donation);
            // 3 × 10 + 1 × 5 = 35.
            Assert.Equal(35, db.GetCart(cart.CartGuid).SubTotal);

            // Clearing removes the items and resets both the donation flag and the subtotal to 0.
            db.ClearCartProduct(cart.CartGuid);
            Assert.Empty(db.GetCartProduct(cart.CartGuid, out donation));
            Assert.False(donation);
            Assert.Equal(0, db.GetCart(cart.CartGuid).SubTotal);
        }

        [Theory]
        [InlineData(-1, null)]
        [InlineData(0, "1")]
        [InlineData(99, "1")]
        [InlineData(100, "2")]
        [InlineData(199, "2")]
        [InlineData(200, null)]
        public void PointTierHoldsPointsFromItsMinToItsMax(long offset, string rank)
        {
            string token = Db.Unique("t");
            // The product is done in long arithmetic, so a large Next value cannot overflow.
            long min = new Random().Next(1, int.MaxValue) * 1000L;
            // Two adjacent tiers with inclusive bounds: offsets 0 to 99 fall in "1", 100 to 199 in
            // "2", and -1 and 200 in neither.
            db.PointDiscountCreate(min, min + 99, 5, token + "1");
            db.PointDiscountCreate(min + 100, min + 199, 10, token + "2");
            var tier = db.PointDiscountGetOne(min + offset);
            // The lookup may return a tier from another test. Only a rank with this test's token
            // counts; anything else is compared as null.
            Assert.Equal(rank, tier != null && tier.Rank.StartsWith(token) ? tier.Rank.Substring(token.Length) : null);
        }

        [Fact]
        public void OrdersPageByStoreAndGoWithTheirItems()
        {
            var (store, module) = Db.Store();
            Guid user = Guid.NewGuid();
            var orders = new List<Guid>();
            for (int i = 0; i < 3; i++)
            {
                // Three orders for one user, with totals 100, 200 and 300, completed today,
                // tomorrow and the day after.
                Guid order = (Guid)Db.Insert("ud_eStoreOrder", "orderguid", "orderguid", Guid.NewGuid(), "storeguid", store,
                    "userguid", user, "ordertotal", 100m * (i + 1), "completed", DateTime.UtcNow.AddDays(i));
                Db.Insert("ud_eStoreOrderProduct", "orderguid", "orderguid", order, "productguid", Guid.NewGuid(), "name", "item");
                orders.Add(order);
            }
            int pages = 0;

            // With page and size both 2, the second page holds only the oldest order, so orders
            // come newest first. pages is set to 2 for three orders.
            Assert.Equal(orders[0], db.GetOrder(2, store, ref pages, 2).Single().OrderGuid);
            Assert.Equal(2, pages);
            db.OrderDelete(db.OrderGetOne(orders[0]));
            Assert.Null(db.OrderGetOne(orders[0]));
            // Deleting an order also deletes its product rows.
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStoreOrderProduct where orderguid = @o", "o", orders[0]));
            // The user's list is also newest first and no longer contains the deleted order.
            Assert.Equal(new[] { orders[2], orders[1] }, db.OrderGetListByUser(user).Select(o => o.OrderGuid));
            Assert.Single(new Order(orders[1]).OrderProducts);
        }
    }
}
