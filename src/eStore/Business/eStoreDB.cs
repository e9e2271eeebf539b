/*
 * Reads and writes the shop's tables with SQL built from shared text fragments and run through Db.
 * Shopper-facing product lists start from Shown or InStore. To take in a category's subtree they
 * add the recursive Tree prefix with the InTree condition, and they end with ByRank. Counted then
 * hands back each list with its length, so a total is the number of rows fetched and never comes
 * from a separate count. Categories, carts, orders, loyalty points with their discount tiers, and
 * bank accounts each have plain lookups, inserts, updates and deletes keyed by their Guid or
 * integer id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace eStore.Business
{
    /// <summary>
    /// The shop's repository: products, categories, carts, orders, points and bank accounts.
    /// Shopper lists hold a store's visible, undeleted products; the counts return their length.
    /// </summary>
    public class eStoreDB
    {
        private const string Shown = "select p.* from ud_eStoreProduct p where p.isvisible and not p.isdeleted";
        private const string InStore = Shown + " and p.storeguid = @store";
        // @cat and the categories below it; a product is in it by CategoryID or by one of its CategoriesID.
        private const string Tree = "with recursive tree(id) as (select @cat union "
            + "select c.categoryid from ud_eStoreCategory c join tree on c.parentid = tree.id) ";
        private const string InTree = " and (p.categoryid in (select id from tree)"
            + " or string_to_array(p.categoriesid, ';') && (select array_agg(id::text) from tree))";
        /// <summary>
        /// Orders by the two rank columns, with the product name breaking ties.
        /// </summary>
        private const string ByRank = " order by p.sortrank1, p.sortrank2, p.name";
        /// <summary>
        /// The text ends with "where " so each caller appends only its condition;
        /// GetAlleStoreCategory appends "true" to take every row.
        /// </summary>
        private const string Categories = "select * from ud_eStoreCategory where ";
        private const string CategoryOrder = " order by ordernumber, name";

        /// <summary>
        /// Hands back the same list and sets total to its length, so a total counts exactly the
        /// rows the query returned.
        /// </summary>
        private static List<T> Counted<T>(List<T> rows, out int total)
        {
            total = rows.Count;
            return rows;
        }

        #region Products

        public List<ud_eStoreProduct> GeteStoreProduct(Guid storeGuid, out int totalRecords)
        {
            return Counted(Db.Query<ud_eStoreProduct>(InStore + ByRank, "store", storeGuid), out totalRecords);
        }

        /// <summary>The products of the category and of the categories below it.</summary>
        public List<ud_eStoreProduct> GeteStoreProduct(Guid storeGuid, int categoryId, ref int totalRecords)
        {
            return GeteStoreProduct(storeGuid, categoryId, ref totalRecords, Guid.Empty);
        }

        public List<ud_eStoreProduct> GeteStoreProduct(Guid storeGuid, int categoryId, ref int totalRecords, Guid excludeProductGuid)
        {
            // Tree goes first because the CTE must precede the select. The exclusion uses <>, so
            // the Guid.Empty passed by the shorter overload leaves every product in.
            return Counted(Db.Query<ud_eStoreProduct>(Tree + InStore + InTree + " and p.guid <> @exclude" + ByRank,
                "store", storeGuid, "cat", categoryId, "exclude", excludeProductGuid), out totalRecords);
        }

        public List<ud_eStoreProduct> GeteStoreProductByCatID(Guid storeGuid, int categoryId, out int totalRecords)
        {
            // C# requires a ref argument to be assigned before the call; the callee then
            // overwrites it with the list length.
            totalRecords = 0;
            return GeteStoreProduct(storeGuid, categoryId, ref totalRecords);
        }

        public List<ud_eStoreProduct> GeteStoreOtherSimilarProduct(Guid storeGuid, Guid productGuid, int categoryId)
        {
            int total = 0;
            // Passing the product itself as the exclusion yields the rest of its category subtree;
            // the count is thrown away.
            return GeteStoreProduct(storeGuid, categoryId, ref total, productGuid);
        }

        public List<ud_eStoreProduct> GeteStoreSpecialProduct(Guid storeGuid, out int totalRecords)
        {
            return Counted(Db.Query<ud_eStoreProduct>(InStore + " and p.isspecial" + ByRank, "store", storeGuid), out totalRecords);
        }

        public List<ud_eStoreProduct> GeteStoreDonationItems(Guid storeGuid, out int totalRecords)
        {
            return Counted(Db.Query<ud_eStoreProduct>(InStore + " and p.isdonation" + ByRank, "store", storeGuid), out totalRecords);
        }

        /// <summary>The products viewed at least once, most viewed first.</summary>
        public List<ud_eStoreProduct> GeteStoreMostViewItems(Guid storeGuid, out int totalRecords)
        {
            // The viewcount > 0 condition drops products never viewed, and equal view counts fall
            // back to name order rather than to the ranks.
            return Counted(Db.Query<ud_eStoreProduct>(InStore + " and p.viewcount > 0 order by p.viewcount desc, p.name",
                "store", storeGuid), out totalRecords);
        }

        /// <summary>The products, newest first.</summary>
        public List<ud_eStoreProduct> GeteStoreNewProduct(Guid storeGuid, out int totalRecords)
        {
            return Counted(Db.Query<ud_eStoreProduct>(InStore + " order by p.created desc, p.name", "store", storeGuid), out totalRecords);
        }

        /// <summary>Every product of the store, hidden and deleted ones too (for the admin).</summary>
        public List<ud_eStoreProduct> GeteStoreProductByModuleID(Guid storeGuid, out int totalRecords)
        {
            // There is no visibility or deletion filter here, so the total includes hidden and
            // deleted rows.
            return Counted(Db.Query<ud_eStoreProduct>("select p.* from ud_eStoreProduct p where p.storeguid = @store" + ByRank,
                "store", storeGuid), out totalRecords);
        }

        /// <summary>
        /// The products of the category (all the store's when categoryId is not above 0) that have,
        /// for every pair, the value of the property whose Guid is the key.
        /// </summary>
        public List<ud_eStoreProduct> GetAllProductByPropertyValue(Guid storeGuid, int categoryId, Dictionary<string, string> propertyValues)
        {
            // The double not exists keeps a product unless some pair has no matching value row for
            // it, so an empty dictionary keeps every product. Keys are lowercased before they are
            // compared with the Guid's text form, which PostgreSQL writes in lowercase, so
            // upper-case keys still match. Tree is always prefixed but is only used when InTree is
            // added. Example: the pairs {g1: "Red", g2: "XL"} keep only products that have both
            // values.
            return Db.Query<ud_eStoreProduct>(Tree + InStore + (categoryId > 0 ? InTree : "")
                + " and not exists (select 1 from unnest(@keys, @values) f(k, v) where not exists (select 1"
                + " from ud_eStorePropertyValue pv where pv.productguid = p.guid and pv.propertyguid::text = lower(f.k)"
                + " and pv.propertyvalue = f.v))" + ByRank,
                "store", storeGuid, "cat", categoryId,
                "keys", propertyValues.Keys.ToArray(), "values", propertyValues.Values.ToArray());
        }

        /// <summary>
        /// Visible products of every store whose name holds the keyword; a category above 0, a
        /// manufacturer (a property value) and price bounds above 0 narrow the search.
        /// </summary>
        public List<ud_eStoreProduct> SearcheStoreProduct(string keyword, int categoryId, string manufacture, decimal startPrice, decimal endPrice, out int totalRecords)
        {
            // The query starts from Shown rather than InStore, so the search spans every store.
            // ilike makes the name match ignore case, and any % or _ in the keyword acts as a
            // wildcard. Each optional clause is appended only when its argument is set, while
            // every parameter is always bound. A null price fails either bound, since a comparison
            // with null is not true. Example: startPrice 10 with endPrice 0 keeps prices from 10
            // upward.
            string sql = Tree + Shown + " and p.name ilike '%' || @keyword || '%'"
                + (categoryId > 0 ? InTree : "")
                + (string.IsNullOrEmpty(manufacture) ? "" : " and exists (select 1 from ud_eStorePropertyValue pv"
                    + " where pv.productguid = p.guid and lower(pv.propertyvalue) = lower(@manufacture))")
                + (startPrice > 0 ? " and p.price >= @start" : "")
                + (endPrice > 0 ? " and p.price <= @end" : "");
            // A null keyword becomes empty text, so the pattern is '%%' and every name matches.
            return Counted(Db.Query<ud_eStoreProduct>(sql + ByRank, "keyword", keyword ?? string.Empty, "cat", categoryId,
                "manufacture", manufacture, "start", startPrice, "end", endPrice), out totalRecords);
        }

        /// <summary>Page pageNumber (from 1) of pageSize products; past the end it is empty.</summary>
        public List<ud_eStoreProduct> GetPageByListProduct(List<ud_eStoreProduct> products, int pageNumber, int pageSize)
        {
            // Example: page 3 with size 10 skips 20 rows and takes rows 21 to 30. A page number of
            // 0 or below gives a negative skip, which LINQ treats as skipping none, so the first
            // page comes back.
            return products.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>The most viewed visible products of the site.</summary>
        public List<ud_eStoreProduct> GetProductTags(int count)
        {
            // The products come from every store, since Shown has no store condition, and the
            // database applies count through limit.
            return Db.Query<ud_eStoreProduct>(Shown + " order by p.viewcount desc, p.name limit @count", "count", count);
        }

        public ud_eStoreProduct ProductGetOne(Guid productGuid)
        {
            return Db.One<ud_eStoreProduct>("select * from ud_eStoreProduct where guid = @guid", "guid", productGuid);
        }

        public void Save(ud_eStoreProduct product)
        {
            Db.Update(typeof(ud_eStoreProduct), product, "Guid");
        }

        #endregion

        #region Categories

        /// <summary>The root categories of every store, for the category tabs.</summary>
        public List<ud_eStoreCategory> GeteStoreProductCategoriesTab(out int totalRecords)
        {
            return Counted(Db.Query<ud_eStoreCategory>(Categories + "parentid = 0" + CategoryOrder), out totalRecords);
        }

        public List<ud_eStoreCategory> GetAllCategoryByModuleId(int moduleId)
        {
            return Db.Query<ud_eStoreCategory>(Categories + "moduleid = @module" + CategoryOrder, "module", moduleId);
        }

        /// <summary>
        /// Both overloads give the same list as GetAllCategoryByModuleId; the out form also sets
        /// its length.
        /// </summary>
        public List<ud_eStoreCategory> GeteStoreCategoriesByModuleID(int moduleId)
        {
            return GetAllCategoryByModuleId(moduleId);
        }

        public List<ud_eStoreCategory> GeteStoreCategoriesByModuleID(int moduleId, out int totalRecords)
        {
            return Counted(GetAllCategoryByModuleId(moduleId), out totalRecords);
        }

        public List<ud_eStoreCategory> GetAlleStoreCategory()
        {
            return Db.Query<ud_eStoreCategory>(Categories + "true" + CategoryOrder);
        }

        /// <summary>The module's root categories; by default only those shown in the menu.</summary>
        public List<ud_eStoreCategory> GeteStoreRootCategoriesByModuleID(int moduleId, bool showInMenuOnly = true)
        {
            // Only this root lookup filters on the menu flag by default; the child lookup below
            // defaults the other way.
            return Db.Query<ud_eStoreCategory>(Categories + "moduleid = @module and parentid = 0"
                + (showInMenuOnly ? " and showinmenu" : "") + CategoryOrder, "module", moduleId);
        }

        /// <summary>The categories right below one; by default all of them.</summary>
        public List<ud_eStoreCategory> GeteStoreChildCategoryByCatID(int categoryId, bool showInMenuOnly = false)
        {
            // Gives only direct children; deeper levels need repeated calls.
            return Db.Query<ud_eStoreCategory>(Categories + "parentid = @cat" + (showInMenuOnly ? " and showinmenu" : "")
                + CategoryOrder, "cat", categoryId);
        }

        public ud_eStoreCategory GeteStoreCategoryByCatID(int categoryId)
        {
            // BindBreadcrumb calls this repeatedly to walk up the tree, and its loop stops when
            // this gives null.
            return Db.One<ud_eStoreCategory>(Categories + "categoryid = @cat", "cat", categoryId);
        }

        /// <summary>Inserts the category and sets its new CategoryID.</summary>
        public void InserteStoreCategory(ud_eStoreCategory category)
        {
            category.CategoryID = Convert.ToInt32(Db.Insert(typeof(ud_eStoreCategory), category, "CategoryID"));
        }

        public void UpdateeStoreCategory(ud_eStoreCategory category)
        {
            Db.Update(typeof(ud_eStoreCategory), category, "CategoryID");
        }

        /// <summary>Deletes the category; the categories below it move up to its parent, and those that required it require none.</summary>
        public void DeleteeStoreCategory(int categoryId)
        {
            // The three statements run in this order on purpose. Children are re-parented first,
            // while the deleted row still exists, so the subquery can read its parentid. Dangling
            // requirements are cleared next, and the row itself goes last. Example: deleting 5,
            // whose parent is 2, moves the children of 5 under 2, and deleting a root turns its
            // children into roots with parentid 0.
            Db.Execute("update ud_eStoreCategory set parentid = (select parentid from ud_eStoreCategory where categoryid = @cat)"
                + " where parentid = @cat; update ud_eStoreCategory set requirecategoryid = 0 where requirecategoryid = @cat;"
                + " delete from ud_eStoreCategory where categoryid = @cat", "cat", categoryId);
        }

        #endregion

        #region Carts

        public ud_eStoreCart GetCart(Guid cartGuid)
        {
            // The expression held in Cart.SumItems is computed inside this query and aliased to
            // subtotal, so the row mapper fills SubTotal.
            return Db.One<ud_eStoreCart>("select *, " + Cart.SumItems + " as subtotal"
                + " from ud_eStoreCart where cartguid = @cart", "cart", cartGuid);
        }

        /// <summary>The cart's items; isDonation tells whether one of them is a donation.</summary>
        public List<ProductSelect> GetCartProduct(Guid cartGuid, out bool isDonation)
        {
            // Items are joined to their product rows, so an item whose product row is gone drops
            // out; the result is ordered by product name.
            List<ProductSelect> items = Db.Query<ProductSelect>("select i.productguid, p.name, p.price, i.quantity, p.isdonation"
                + " from ud_eStoreCartProduct i join ud_eStoreProduct p on p.guid = i.productguid where i.cartguid = @cart"
                + " order by p.name", "cart", cartGuid);
            // An empty cart gives false.
            isDonation = items.Any(i => i.IsDonation);
            return items;
        }

        public void ClearCartProduct(Guid cartGuid)
        {
            // Removes only the items; the cart row stays and can be filled again.
            Db.Execute("delete from ud_eStoreCartProduct where cartguid = @cart", "cart", cartGuid);
        }

        #endregion

        #region Orders

        public ud_eStoreOrder OrderGetOne(Guid orderGuid)
        {
            return Db.One<ud_eStoreOrder>("select * from ud_eStoreOrder where orderguid = @order", "order", orderGuid);
        }

        /// <summary>Deletes the order with its items.</summary>
        public void OrderDelete(ud_eStoreOrder order)
        {
            Db.Execute("delete from ud_eStoreOrder where orderguid = @order", "order", order.OrderGuid);
        }

        public List<ud_eStoreOrder> OrderGetListByUser(Guid userGuid)
        {
            // With completed desc, orders whose Completed is null come first, because PostgreSQL
            // puts nulls first in a descending sort.
            return Db.Query<ud_eStoreOrder>("select * from ud_eStoreOrder where userguid = @user order by completed desc",
                "user", userGuid);
        }

        /// <summary>Page pageNumber (from 1) of the store's orders, newest first, and the number of pages.</summary>
        public List<ud_eStoreOrder> GetOrder(int pageSize, Guid storeGuid, ref int totalPages, int pageNumber)
        {
            int count = Convert.ToInt32(Db.Scalar("select count(*) from ud_eStoreOrder where storeguid = @store", "store", storeGuid));
            // Rounds up: 25 orders at 10 per page give (25 + 9) / 10 = 3 pages. pageSize must be
            // above 0, since it is the divisor.
            totalPages = (count + pageSize - 1) / pageSize;
            // orderno breaks ties between equal completion times, which keeps the order fixed from
            // page to page; Math.Max holds the offset at 0 for page numbers below 1.
            return Db.Query<ud_eStoreOrder>("select * from ud_eStoreOrder where storeguid = @store"
                + " order by completed desc, orderno desc limit @size offset @skip",
                "store", storeGuid, "size", pageSize, "skip", Math.Max(0, (pageNumber - 1) * pageSize));
        }

        #endregion

        #region Points

        public ud_eStorePoint PointGetOne(int userId)
        {
            return Db.One<ud_eStorePoint>("select * from ud_eStorePoint where userid = @user", "user", userId);
        }

        public void PointUpdate(int userId, long point)
        {
            // Upsert: the value replaces the stored points rather than adding to them, and a user
            // without a row gets one. on conflict (userid) requires a unique constraint on userid.
            Db.Execute("insert into ud_eStorePoint (userid, point) values (@user, @point)"
                + " on conflict (userid) do update set point = excluded.point", "user", userId, "point", point);
        }

        /// <summary>Sets every customer's points to zero.</summary>
        public void PointResetAll()
        {
            // Changes only existing rows; users without a row still have none.
            Db.Execute("update ud_eStorePoint set point = 0");
        }

        public List<ud_eStorePointDiscount> PointDiscountGetAll()
        {
            return Db.Query<ud_eStorePointDiscount>("select * from ud_eStorePointDiscount order by pointmin");
        }

        public ud_eStorePointDiscount PointDiscountGetOne(Guid guid)
        {
            return Db.One<ud_eStorePointDiscount>("select * from ud_eStorePointDiscount where guid = @guid", "guid", guid);
        }

        /// <summary>The tier whose PointMin..PointMax holds the points (the highest such), or null.</summary>
        public ud_eStorePointDiscount PointDiscountGetOne(long point)
        {
            // Where tiers overlap, the one with the highest PointMin wins. Example: with tiers
            // 0..100 and 50..200, a balance of 80 matches both and 50..200 is returned, while 250
            // matches neither.
            return Db.One<ud_eStorePointDiscount>("select * from ud_eStorePointDiscount"
                + " where pointmin <= @point and @point <= pointmax order by pointmin desc limit 1", "point", point);
        }

        public void PointDiscountCreate(long pointMin, long pointMax, double discountRate, string rank)
        {
            Db.Insert(typeof(ud_eStorePointDiscount), new ud_eStorePointDiscount
            {
                Guid = Guid.NewGuid(), PointMin = pointMin, PointMax = pointMax, DiscountRate = discountRate, Rank = rank
            });
        }

        public void PointDiscountUpdate(ud_eStorePointDiscount pointDiscount)
        {
            Db.Update(typeof(ud_eStorePointDiscount), pointDiscount, "Guid");
        }

        public void PointDiscountDelete(Guid guid)
        {
            Db.Execute("delete from ud_eStorePointDiscount where guid = @guid", "guid", guid);
        }

        #endregion

        #region Bank accounts

        public List<ud_BankList> GetAllBankList()
        {
            return Db.Query<ud_BankList>("select * from ud_BankList order by id");
        }

        public void InsertBankList(string accountNumber, string bank)
        {
            Db.Insert(typeof(ud_BankList), new ud_BankList { AccountNumber = accountNumber, Bank = bank }, "ID");
        }

        public void UpdateBankList(string accountNumber, string bank, int id)
        {
            // A new row is built from the arguments alone and updated by ID, so every mapped
            // column is overwritten.
            Db.Update(typeof(ud_BankList), new ud_BankList { ID = id, AccountNumber = accountNumber, Bank = bank }, "ID");
        }

        public void DeleteBankList(int id)
        {
            Db.Execute("delete from ud_BankList where id = @id", "id", id);
        }

        #endregion
    }
}
