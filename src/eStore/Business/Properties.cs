using System;
using System.Collections.Generic;

namespace eStore.Business
{
    /// <summary>Category properties. Update() saves the property that GetOne last returned.</summary>
    public class DBProperty
    {
        private ud_eStoreProperty loaded;

        /// <summary>The category's properties and the global ones of its module, in order.</summary>
        public List<ud_eStoreProperty> GetAllByCategoryID(int categoryId)
        {
            return Db.Query<ud_eStoreProperty>("select * from ud_eStoreProperty where categoryid = @cat or (isglobalproperty"
                + " and moduleid = (select moduleid from ud_eStoreCategory where categoryid = @cat))"
                + " order by ordernumber, property, guid", "cat", categoryId);
        }

        public List<ud_eStoreProperty> GetAll(int moduleId)
        {
            return Db.Query<ud_eStoreProperty>("select * from ud_eStoreProperty where moduleid = @module order by ordernumber, property, guid",
                "module", moduleId);
        }

        public ud_eStoreProperty GetOne(Guid propertyGuid)
        {
            loaded = Db.One<ud_eStoreProperty>("select * from ud_eStoreProperty where guid = @guid", "guid", propertyGuid);
            return loaded;
        }

        public void Create(ud_eStoreProperty property)
        {
            Db.Insert(typeof(ud_eStoreProperty), property);
        }

        public void Update()
        {
            Db.Update(typeof(ud_eStoreProperty), loaded, "Guid");
        }

        /// <summary>Deletes the property with its values.</summary>
        public void Delete(Guid propertyGuid)
        {
            Db.Execute("delete from ud_eStoreProperty where guid = @guid", "guid", propertyGuid);
        }

        /// <summary>Moves the property after the next one of its category's list.</summary>
        public void IncreaseOrderNumber(Guid propertyGuid)
        {
            Move(propertyGuid, 1);
        }

        /// <summary>Moves the property before the previous one of its category's list.</summary>
        public void DecreaseOrderNumber(Guid propertyGuid)
        {
            Move(propertyGuid, -1);
        }

        /// <summary>
        /// Swaps the property with its neighbour in the list; the order numbers stay where they were in the
        /// list, and one not above the number before it becomes one more than that. At an end of the list nothing moves.
        /// </summary>
        private void Move(Guid propertyGuid, int step)
        {
            ud_eStoreProperty property = GetOne(propertyGuid);
            if (property == null) return;
            List<ud_eStoreProperty> list = GetAllByCategoryID(property.CategoryID);
            int at = list.FindIndex(p => p.Guid == propertyGuid), index = at + step;
            if (index < 0 || index >= list.Count) return;
            List<int> numbers = list.ConvertAll(p => p.OrderNumber);
            list.Reverse(Math.Min(at, index), 2);
            for (int i = 0; i < list.Count; i++)
            {
                int number = i == 0 ? numbers[0] : Math.Max(numbers[i], list[i - 1].OrderNumber + 1);
                if (number == list[i].OrderNumber) continue;
                list[i].OrderNumber = number;
                Db.Update(typeof(ud_eStoreProperty), list[i], "Guid");
            }
        }
    }

    /// <summary>The values products have for properties, one per product and property.</summary>
    public class DBPropertyValue
    {
        private const string Values = "select * from ud_eStorePropertyValue where ";

        public List<ud_eStorePropertyValue> GetAllByProductGuid(Guid productGuid)
        {
            return Db.Query<ud_eStorePropertyValue>(Values + "productguid = @product", "product", productGuid);
        }

        public List<ud_eStorePropertyValue> GetAllByPropertyGuid(Guid propertyGuid)
        {
            return Db.Query<ud_eStorePropertyValue>(Values + "propertyguid = @property order by propertyvalue", "property", propertyGuid);
        }

        public List<ud_eStorePropertyValue> GetAllByValue(Guid propertyGuid, string value)
        {
            return Db.Query<ud_eStorePropertyValue>(Values + "propertyguid = @property and propertyvalue = @value",
                "property", propertyGuid, "value", value);
        }

        public void DeleteByProductGuid(Guid productGuid)
        {
            Db.Execute("delete from ud_eStorePropertyValue where productguid = @product", "product", productGuid);
        }

        public void Create(ud_eStorePropertyValue value)
        {
            Db.Insert(typeof(ud_eStorePropertyValue), value);
        }

        /// <summary>Gives every listed product's value of the property the text value.</summary>
        public void UpdateCountByValue(List<ud_eStorePropertyValue> values, string value)
        {
            foreach (ud_eStorePropertyValue item in values)
            {
                Db.Execute("update ud_eStorePropertyValue set propertyvalue = @value where productguid = @product and propertyguid = @property",
                    "value", value, "product", item.ProductGuid, "property", item.PropertyGuid);
                item.PropertyValue = value;
            }
        }
    }

    /// <summary>The extra (gallery) images of products.</summary>
    public class DBProductImage
    {
        public List<ud_eStoreProductImage> GetAllByProductGuid(Guid productGuid)
        {
            return Db.Query<ud_eStoreProductImage>("select * from ud_eStoreProductImage where productguid = @product order by imageurl",
                "product", productGuid);
        }

        public ud_eStoreProductImage GetOne(Guid guid)
        {
            return Db.One<ud_eStoreProductImage>("select * from ud_eStoreProductImage where guid = @guid", "guid", guid);
        }

        public void Create(int moduleId, Guid productGuid, string description, string imageUrl)
        {
            Db.Insert(typeof(ud_eStoreProductImage), new ud_eStoreProductImage
            {
                Guid = Guid.NewGuid(), ModuleID = moduleId, ProductGuid = productGuid, Description = description, ImageUrl = imageUrl
            });
        }

        public void Delete(Guid guid)
        {
            Db.Execute("delete from ud_eStoreProductImage where guid = @guid", "guid", guid);
        }
    }

    /// <summary>The category tree of a site.</summary>
    public class eStoreDBCategory
    {
        /// <summary>Every category of the site's stores with its parent.</summary>
        public List<ud_eStoreCategoryList> GetTreeBySite(Guid siteGuid)
        {
            return Db.Query<ud_eStoreCategoryList>("select * from ud_eStoreCategoryList where siteguid = @site order by name",
                "site", siteGuid);
        }

        /// <summary>The root categories of the site's stores.</summary>
        public List<ud_eStoreCategory> GetFirstCategoryBySite(Guid siteGuid)
        {
            return Db.Query<ud_eStoreCategory>("select c.* from ud_eStoreCategory c join ud_eStoreStore s on s.moduleid = c.moduleid"
                + " where s.siteguid = @site and c.parentid = 0 order by c.ordernumber, c.name", "site", siteGuid);
        }
    }
}
