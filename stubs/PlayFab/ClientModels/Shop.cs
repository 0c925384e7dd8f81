// Stand-in for the PlayFab SDK's client models of the catalogue and of purchases.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// This stub's request has no fields, while the SDK's request takes an optional CatalogVersion.
    /// </summary>
    public class GetCatalogItemsRequest
    {
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public class CatalogItem
    {
        public string ItemId;
        public string DisplayName;
    }

    public class ItemPurchaseRequest
    {
        public string ItemId;
        public uint Quantity;
        public string Annotation;
    }

    /// <summary>
    /// Only Items is kept here; the SDK's request can also name a CatalogVersion and a StoreId.
    /// </summary>
    public class StartPurchaseRequest
    {
        public List<ItemPurchaseRequest> Items;
    }

    public class StartPurchaseResult
    {
        public string OrderId;
        public List<CartItem> Contents;
        public List<PaymentOption> PaymentOptions;
    }

    public class CartItem
    {
        public string DisplayName;
    }

    public class PaymentOption
    {
        public string ProviderName;
    }

    public class PayForPurchaseRequest
    {
        public string OrderId;
        public string ProviderName;
        public string Currency;
    }

    public class PayForPurchaseResult
    {
        public string OrderId;
        public string PurchaseConfirmationPageURL;
        public string PurchaseCurrency;
        public string Status;
    }

    public class ConfirmPurchaseRequest
    {
        public string OrderId;
    }

    public class ConfirmPurchaseResult
    {
        public List<ItemInstance> Items;
        public DateTime PurchaseDate;
    }

    public class ItemInstance
    {
        public string DisplayName;
    }
}
