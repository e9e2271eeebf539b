using System;

namespace eStore.Business
{
    // Row classes: each is a row of the table of its own name (db/eStore.sql), a column per property.

    public class ud_eStoreProduct
    {
        public Guid Guid { get; set; }
        public Guid StoreGuid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal? Price { get; set; }
        public string ImageUrl { get; set; }
        public string Url { get; set; }
        public int CategoryID { get; set; }
        /// <summary>The categories of a product in several, ids joined by ';' ("3;7").</summary>
        public string CategoriesID { get; set; }
        public bool IsVisible { get; set; }
        public bool IsSpecial { get; set; }
        public bool? IsDonation { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>Stock left to order; -1 means no limit.</summary>
        public int MaxPerOrder { get; set; }
        public int ViewCount { get; set; }
        public int SortRank1 { get; set; }
        public int SortRank2 { get; set; }
        public Guid TaxClassGuid { get; set; }
        public string MetaDescription { get; set; }
        public string MetaKeywords { get; set; }
        public string CompiledMeta { get; set; }
        public DateTime Created { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedFromIP { get; set; }
        public DateTime LastModified { get; set; }
        public Guid LastModifiedBy { get; set; }
        public string LastModifiedFromIP { get; set; }
    }

    /// <summary>Categories form a tree per module by ParentID; 0 is a root.</summary>
    public class ud_eStoreCategory
    {
        public int CategoryID { get; set; }
        public int ModuleID { get; set; }
        public string Name { get; set; }
        public int ParentID { get; set; }
        public int RequireCategoryID { get; set; }
        public int OrderNumber { get; set; }
        public bool ShowInMenu { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>A category with its parent, read from the view of that name.</summary>
    public class ud_eStoreCategoryList
    {
        public int CategoryID { get; set; }
        public string Name { get; set; }
        public int Parent { get; set; }
    }

    /// <summary>A property of one category, or of every category of its module when global.</summary>
    public class ud_eStoreProperty
    {
        public Guid Guid { get; set; }
        public int ModuleID { get; set; }
        public int CategoryID { get; set; }
        public string Property { get; set; }
        public string Position { get; set; }
        public bool ShowPropertyName { get; set; }
        public string Unit { get; set; }
        public string PropertyType { get; set; }
        public string PropertyDef { get; set; }
        public string CssClass { get; set; }
        public bool IsSearchable { get; set; }
        public bool IsDisplayInListProduct { get; set; }
        public bool IsGlobalProperty { get; set; }
        public int OrderNumber { get; set; }
    }

    public class ud_eStorePropertyValue
    {
        public Guid ProductGuid { get; set; }
        public Guid PropertyGuid { get; set; }
        public int ModuleID { get; set; }
        public string PropertyValue { get; set; }
    }

    public class ud_eStoreProductImage
    {
        public Guid Guid { get; set; }
        public int ModuleID { get; set; }
        public Guid ProductGuid { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>A shopper's cart in one store; SubTotal is the sum of its items at their current prices (eStoreDB.GetCart).</summary>
    public class ud_eStoreCart
    {
        public Guid CartGuid { get; set; }
        public Guid StoreGuid { get; set; }
        public Guid? UserGuid { get; set; }
        public decimal SubTotal { get; set; }
        public DateTime Created { get; set; }
    }

    public class ud_eStoreOrder
    {
        public Guid OrderGuid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime? Completed { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerEmail { get; set; }
        public decimal? OrderTotal { get; set; }
        public Guid? StatusGuid { get; set; }
    }

    /// <summary>A customer's loyalty points, by host user id.</summary>
    public class ud_eStorePoint
    {
        public int UserID { get; set; }
        public long Point { get; set; }
    }

    /// <summary>A point tier: customers holding PointMin..PointMax points (both included) get the rank and rate.</summary>
    public class ud_eStorePointDiscount
    {
        public Guid Guid { get; set; }
        public string Rank { get; set; }
        public long PointMin { get; set; }
        public long PointMax { get; set; }
        public double DiscountRate { get; set; }
    }

    /// <summary>A bank account shown for payment by bank transfer.</summary>
    public class ud_BankList
    {
        public int ID { get; set; }
        public string AccountNumber { get; set; }
        public string Bank { get; set; }
    }
}
