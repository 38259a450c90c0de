/*
 * Describes the in-app store content through the store library's IStoreAssets methods. It has one
 * virtual currency, tips, and three packs that add 10, 25 or 80 tips when bought through the
 * platform market. Goods and categories are empty arrays, and the version is fixed at 0.
 */
using UnityEngine;
using Soomla.Store;

namespace BelreZa.Store
{
    public class CatsAndSweetsAssets : IStoreAssets
    {
    
        public const string TIPS_CURRENCY_ITEM_ID = "tips_currency";
        /// <summary>
        /// The currency's item id is the constant above, and each pack names that same id as the
        /// currency it credits, so the two must stay equal.
        /// </summary>
        public static VirtualCurrency TIPS_CURRENCY = new VirtualCurrency (
            "Tips",
            string.Empty,
            TIPS_CURRENCY_ITEM_ID
            );	
      
        public const string TEN_TIPS_PACK_PRODUCT_ID = "com.belreza.games.catsandsweets.tentips";
        /// <summary>
        /// Arguments are the name, the description, the pack's own item id, the number of tips
        /// granted, the currency item id and the market purchase with its product id and price.
        /// </summary>
        public static VirtualCurrencyPack TEN_TIPS_PACK = new VirtualCurrencyPack (
            "10 Tips",
            "You will receive 10 tips",
            "tips_10",
            10,
            TIPS_CURRENCY_ITEM_ID,
            new PurchaseWithMarket( TEN_TIPS_PACK_PRODUCT_ID, 0.99)
            );	

        public const string TWENTY_FIVE_TIPS_PACK_PRODUCT_ID = "com.belreza.games.catsandsweets.twentyfivetips";
        public static VirtualCurrencyPack TWENTY_FIVE_TIPS_PACK = new VirtualCurrencyPack (
               "25 Tips",
               "You will receive 25 tips",
               "tips_25",
               25,
               TIPS_CURRENCY_ITEM_ID,
               new PurchaseWithMarket(TWENTY_FIVE_TIPS_PACK_PRODUCT_ID, 1.99)
               );	

        public const string EIGHTY_TIPS_PACK_PRODUCT_ID = "com.belreza.games.catsandsweets.eightytips";
        public static VirtualCurrencyPack EIGHTY_TIPS_PACK = new VirtualCurrencyPack (
              "80 Tips",
              "You will receive 80 tips",
              "tips_80",
              80,
              TIPS_CURRENCY_ITEM_ID,
               new PurchaseWithMarket(EIGHTY_TIPS_PACK_PRODUCT_ID, 4.99)
              );	
	
        public int GetVersion() {
            return 0;
        }
	
        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{TIPS_CURRENCY};
        }
	
        public VirtualGood[] GetGoods() {
            return new VirtualGood[]{};
        }
	
        public VirtualCurrencyPack[] GetCurrencyPacks() {
            // Only the packs listed here are handed to the store, so a new pack field must also be
            // added to this array.
            return new VirtualCurrencyPack[]{TEN_TIPS_PACK, TWENTY_FIVE_TIPS_PACK, EIGHTY_TIPS_PACK};
        }
	
        public VirtualCategory[] GetCategories() {
            return new VirtualCategory[]{};
        }
    }
}
