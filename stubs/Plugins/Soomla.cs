// Stand-in for the Soomla Store plug-in (Soomla.Store). Our own small stand-in written from the game's calls, not Soomla's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string ItemId;

        /// <summary>
        /// The name and description are dropped here. Soomla's VirtualItem keeps them as Name and
        /// Description.
        /// </summary>
        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;

        /// <summary>
        /// The price is ignored here. Soomla's PurchaseWithMarket keeps it in the market item that
        /// it builds.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // The game's catalogue has no categories; nothing of a category is read.
    public class VirtualCategory { }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();

        public static void Initialize(IStoreAssets assets)
        {
            Items.Clear();
            foreach (VirtualItem item in assets.GetCurrencies()) Items[item.ItemId] = item;
            foreach (VirtualItem item in assets.GetGoods()) Items[item.ItemId] = item;
            foreach (VirtualItem item in assets.GetCurrencyPacks()) Items[item.ItemId] = item;
        }
    }

    // The billing market: there is none here, so it answers unpaid. Only tests set TestPays.
    public static class MarketStandIn
    {
        public static bool TestPays;
    }

    public static class StoreEvents
    {
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

        internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
        {
            OnCurrencyBalanceChanged?.Invoke(currency, balance, amountAdded);
        }

        internal static void ItemPurchased(PurchasableVirtualItem item, string payload)
        {
            OnItemPurchased?.Invoke(item, payload);
        }
    }

    public static class StoreInventory
    {
        /// <summary>
        /// Any id, whether in the catalogue or not, reads 0 until items are given. Soomla's
        /// StoreInventory throws VirtualItemNotFoundException for an id that is not in the
        /// catalogue.
        /// </summary>
        public static int GetItemBalance(string itemId)
        {
            int balance;
            return int.TryParse(PlayerPrefs.GetString("soomla.balance." + itemId), out balance) ? balance : 0;
        }

        public static void GiveItem(string itemId, int amount)
        {
            SetBalance(itemId, GetItemBalance(itemId) + amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            SetBalance(itemId, GetItemBalance(itemId) - amount);
        }

        public static void BuyItem(string itemId)
        {
            VirtualItem item;
            SoomlaStore.Items.TryGetValue(itemId, out item);
            PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
            PurchaseWithMarket market = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
            if (market == null)
            {
                // An unknown id, or one not bought through the market, is only logged here. Soomla
                // throws VirtualItemNotFoundException for an unknown id.
                Debug.Log("Soomla: no market item " + itemId + " in the catalogue");
                return;
            }
            if (!MarketStandIn.TestPays)
            {
                Debug.Log("Soomla: purchase of " + itemId + " (" + market.ProductId + ") was not paid");
                return;
            }
            Debug.Log("Soomla: purchase of " + itemId + " (" + market.ProductId + ") was paid");
            VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
            if (pack != null)
                GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
            StoreEvents.ItemPurchased(pvi, "");
        }

        static void SetBalance(string itemId, int balance)
        {
            if (balance < 0) balance = 0;
            int change = balance - GetItemBalance(itemId);
            PlayerPrefs.SetString("soomla.balance." + itemId, balance.ToString());
            PlayerPrefs.Save();
            VirtualItem item;
            if (SoomlaStore.Items.TryGetValue(itemId, out item) && item is VirtualCurrency)
                StoreEvents.CurrencyBalanceChanged((VirtualCurrency)item, balance, change);
        }
    }
}
