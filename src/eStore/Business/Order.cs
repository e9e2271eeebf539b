/*
 * Loads one order and its items through Db, mapping columns onto properties by name, and writes
 * back only the status and the analytics flag. A static query returns the order's items and their
 * store's products as two tables for data binding. OrderStatus holds fixed status Guids.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace eStore.Business
{
    /// <summary>An order with its items; one that is not found keeps empty Guids.</summary>
    public class Order
    {
        public Order(Guid orderGuid)
        {
            // Load fills the properties only when a row is found. Otherwise they keep their
            // defaults, such as Guid.Empty and zero totals.
            Db.Load(this, "select * from ud_eStoreOrder where orderguid = @order", "order", orderGuid);
            // Runs even when no order was found; the result is then an empty list rather than
            // null.
            OrderProducts = Db.Query<OrderProduct>("select * from ud_eStoreOrderProduct where orderguid = @order order by name",
                "order", orderGuid);
        }

        public Guid OrderGuid { get; private set; }
        public int OrderNo { get; private set; }
        public Guid StoreGuid { get; private set; }
        public Guid UserGuid { get; private set; }
        /// <summary>
        /// The only property with a public setter, and the only one that Save writes.
        /// </summary>
        public Guid StatusGuid { get; set; }
        public DateTime Completed { get; private set; }
        public decimal SubTotal { get; private set; }
        public decimal Discount { get; private set; }
        public decimal ShippingTotal { get; private set; }
        public decimal TaxTotal { get; private set; }
        public decimal OrderTotal { get; private set; }
        /// <summary>The payment method chosen at checkout.</summary>
        public string DeliverySuburb { get; private set; } = string.Empty;
        public string BillingFirstName { get; private set; }
        public string BillingCompany { get; private set; } = string.Empty;
        public string BillingCity { get; private set; }
        public string BillingState { get; private set; }
        public string BillingPostalCode { get; private set; }
        public string BillingCountry { get; private set; }
        public string CustomerAddressLine1 { get; private set; }
        public string CustomerAddressLine2 { get; private set; }
        public string CustomerEmail { get; private set; }
        public string CustomerTelephoneDay { get; private set; }
        public string CustomerCity { get; private set; }
        public string CustomerCountry { get; private set; }
        public string CustomerState { get; private set; }
        public bool AnalyticsTracked { get; private set; }
        public List<OrderProduct> OrderProducts { get; private set; }

        /// <summary>Saves the order's status.</summary>
        public void Save()
        {
            // Only the status is written, so other changes made in memory are not saved. The
            // update is keyed on OrderGuid, so an order that was not found (Guid.Empty) updates no
            // row.
            Db.Execute("update ud_eStoreOrder set statusguid = @status where orderguid = @order",
                "status", StatusGuid, "order", OrderGuid);
        }

        /// <summary>
        /// The order's items (table 0, ProductGuid first) and, in the table "Products", the
        /// store's products they are for.
        /// </summary>
        public static DataSet GetOrderProductsAndProducts(Guid storeGuid, Guid orderGuid)
        {
            return Db.DataSet(new[] { "OrderProducts", "Products" }, new[]
            {
                "select i.productguid as \"ProductGuid\", i.name as \"Name\", i.productprice as \"ProductPrice\","
                    + " i.quantity as \"Quantity\", i.productprice * i.quantity as \"Total\" from ud_eStoreOrderProduct i"
                    + " join ud_eStoreOrder o on o.orderguid = i.orderguid where o.storeguid = @store and o.orderguid = @order order by i.name",
                "select p.guid as \"ProductGuid\", p.name as \"Name\", p.url as \"Url\", p.imageurl as \"ImageUrl\","
                    + " p.price as \"Price\" from ud_eStoreProduct p join ud_eStoreOrderProduct i on i.productguid = p.guid"
                    + " where p.storeguid = @store and i.orderguid = @order"
            }, "store", storeGuid, "order", orderGuid);
        }

        /// <summary>Marks the order as sent to analytics.</summary>
        public static void TrackAnalytics(Guid orderGuid)
        {
            // Sets the flag in the database only; an Order already loaded keeps its old
            // AnalyticsTracked value.
            Db.Execute("update ud_eStoreOrder set analyticstracked = true where orderguid = @order", "order", orderGuid);
        }
    }

    /// <summary>An item of an order, with the name and price it was ordered at.</summary>
    public class OrderProduct
    {
        public Guid ProductGuid { get; set; }
        public string Name { get; set; }
        public decimal ProductPrice { get; set; }
        public int Quantity { get; set; }
    }

    public static class OrderStatus
    {
        /// <summary>
        /// Fixed values for StatusGuid. OrderStatusSetting lists all five in this order.
        /// </summary>
        public static Guid OrderStatusNoneGuid { get; } = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5001");
        public static Guid OrderStatusReceivedGuid { get; } = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5002");
        public static Guid OrderStatusFulfillableGuid { get; } = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5003");
        public static Guid OrderStatusFulfilledGuid { get; } = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5004");
        public static Guid OrderStatusCancelledGuid { get; } = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5005");
    }
}
