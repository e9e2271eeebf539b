/*
 * Loads one product row, with its category's name joined in, into the properties by column name.
 * It saves the product back as a new or changed row of ud_eStoreProduct. Save picks insert or
 * update by whether Guid is still empty, and raises ContentChanged after a successful save. The
 * view counter and Delete act on the database directly by Guid.
 */
using System;
using mojoPortal.Business;

namespace eStore.Business
{
    /// <summary>
    /// A product to edit and show; the columns of its row are those of ud_eStoreProduct.
    /// A product that is not found keeps Guid.Empty.
    /// </summary>
    public class Product
    {
        public Product()
        {
        }

        /// <summary>
        /// A missing product leaves every property at its default, so Guid stays Guid.Empty and a
        /// later Save inserts it as new.
        /// </summary>
        public Product(Guid productGuid)
        {
            // The categoryname alias fills CategoryName. With no matching category the left join
            // gives null, so the name stays empty.
            Db.Load(this, "select p.*, c.name as categoryname from ud_eStoreProduct p"
                + " left join ud_eStoreCategory c on c.categoryid = p.categoryid where p.guid = @guid", "guid", productGuid);
        }

        public Guid Guid { get; private set; }
        public Guid StoreGuid { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public decimal Price { get; set; }
        public string ImageUrl { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public int CategoryID { get; set; }
        public string CategoriesID { get; set; } = string.Empty;
        public string CategoryName { get; private set; } = string.Empty;
        public bool IsVisible { get; set; } = true;
        public bool IsSpecial { get; set; }
        public bool IsDonation { get; set; }
        public bool IsDeleted { get; set; }
        public int MaxPerOrder { get; set; } = -1;
        public int ViewCount { get; private set; }
        public int SortRank1 { get; set; }
        public int SortRank2 { get; set; }
        public Guid TaxClassGuid { get; set; }
        public string MetaDescription { get; set; } = string.Empty;
        public string MetaKeywords { get; set; } = string.Empty;
        public string CompiledMeta { get; set; } = string.Empty;
        public DateTime Created { get; set; } = DateTime.UtcNow;
        public Guid CreatedBy { get; set; }
        public string CreatedFromIP { get; set; } = string.Empty;
        public DateTime LastModified { get; set; } = DateTime.UtcNow;
        public Guid LastModifiedBy { get; set; }
        public string LastModifiedFromIP { get; set; } = string.Empty;

        /// <summary>Raised after a save, for the search index.</summary>
        public event ContentChangedEventHandler ContentChanged;

        /// <summary>Inserts a new product (giving it its Guid) or updates a loaded one.</summary>
        public bool Save()
        {
            bool saved;
            if (Guid == Guid.Empty)
            {
                // The Guid is made here, before the insert, so the row's key comes from the
                // application and not from the database.
                Guid = Guid.NewGuid();
                // Columns come from ud_eStoreProduct's properties, and the values from this
                // object's properties of the same names.
                Db.Insert(typeof(ud_eStoreProduct), this);
                saved = true;
            }
            else
            {
                // An update counts as saved only when a row changed; when no row has this Guid,
                // Save returns false and raises no event.
                saved = Db.Update(typeof(ud_eStoreProduct), this, "Guid") > 0;
            }
            if (saved && ContentChanged != null)
            {
                ContentChanged(this, new ContentChangedEventArgs());
            }
            return saved;
        }

        public void IncreaseCountView()
        {
            // The database adds one in place. ViewCount is then raised in memory only, so it shows
            // the loaded count plus this view.
            Db.Execute("update ud_eStoreProduct set viewcount = viewcount + 1 where guid = @guid", "guid", Guid);
            ViewCount++;
        }

        /// <summary>Deletes the product with its property values, images and cart items.</summary>
        public static void Delete(Guid productGuid)
        {
            Db.Execute("delete from ud_eStoreProduct where guid = @guid", "guid", productGuid);
        }
    }
}
