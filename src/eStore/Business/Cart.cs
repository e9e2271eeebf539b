using System;

namespace eStore.Business
{
    /// <summary>A shopper's cart in one store (see StoreHelper.GetCart).</summary>
    public class Cart
    {
        /// <summary>The sum of the items of cart @cart at their products' current prices.</summary>
        internal const string SumItems = "coalesce((select sum(p.price * i.quantity)"
            + " from ud_eStoreCartProduct i join ud_eStoreProduct p on p.guid = i.productguid where i.cartguid = @cart), 0)";

        public Cart(Guid cartGuid)
        {
            CartGuid = cartGuid;
        }

        public Guid CartGuid { get; private set; }

        /// <summary>Adds quantity of the product, on top of what the cart already holds of it.</summary>
        public void AddProduct(Guid productGuid, int quantity)
        {
            Db.Execute("insert into ud_eStoreCartProduct (cartguid, productguid, quantity) values (@cart, @product, @quantity)"
                + " on conflict (cartguid, productguid) do update set quantity = ud_eStoreCartProduct.quantity + excluded.quantity",
                "cart", CartGuid, "product", productGuid, "quantity", quantity);
        }
    }

    /// <summary>An item of a cart: the product, its price and the quantity.</summary>
    public class ProductSelect
    {
        public Guid ProductGuid { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        public bool IsDonation { get; set; }
    }
}
