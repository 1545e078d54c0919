/*
 * Holds price data for the nine shop packages, each stored in preferences keyed by its name. The
 * first read of packagesInfo builds the entries with fallback prices. It then asks
 * GlobalCoinFunction for server values, writes them into the same entries by position, and raises
 * onPriceChanged so open shop views redraw. Package scripts read these entries by their itemID.
 */
using System;
using UnityEngine;

public static class ShopPackageFunction {
	private static ShopPackageFunction.ShopPackageInfo[] _packagesInfo = null;

	public static ShopPackageFunction.ShopPackageInfo[] packagesInfo {
		get {
			if (_packagesInfo == null) {
				_packagesInfo = new ShopPackageFunction.ShopPackageInfo[] {
					new ShopPackageFunction.ShopPackageInfo ("PackageItem0", "8.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem1", "28.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem2", "26.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem3", "29.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem4", "9.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem5", "0.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem6", "1.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem7", "1.99 $"),
					new ShopPackageFunction.ShopPackageInfo ("PackageItem8", "1.99 $"),
				};
				// value[a] fills entry a, so the reply needs at least nine items.
				GlobalCoinFunction.requestShopPackageValue ((value) => {
					for (int a = 0; a < ShopPackageFunction._packagesInfo.Length; a++) {
						ShopPackageFunction._packagesInfo[a].SetData (value[a].oldPrice, value[a].saled_price, value[a].sale_percentage);
					}
					ShopPackageFunction.onPriceChanged ();
				});
			}
			return ShopPackageFunction._packagesInfo;
		}
	}

	/// <summary>
	/// Starts as an empty delegate so it can be invoked with no subscribers.
	/// </summary>
	public static Action onPriceChanged = () => {	};
	public static OrderPreference todayOrder = new OrderPreference (() => {
		return DateTime.Now.ToString ("dd/MM/yyyy");
	}, "packageInfoToday");

	public class ShopPackageInfo {
		public GameIntegerPreference sale;
		public GameStringPreference oldPrice;
		public GameStringPreference newPrice;
		string key;

		public ShopPackageInfo (string key, string price) {
			this.key = key;
			sale = new GameIntegerPreference (key + "sale", 0);
			oldPrice = new GameStringPreference (key + "oldPrice", price);
			newPrice = new GameStringPreference (key + "newPrice", price);
			// oldPrice is reset to the fallback on every construction. newPrice and sale are not
			// written here.
			oldPrice.setValue (price);
		}

		public void SetData (string OldPrice, string SaledPrice, int SalePercentage) {
			oldPrice.setValue (OldPrice);
			newPrice.setValue (SaledPrice);
			sale.setValue (SalePercentage);
		}
	}

	public class Information {
		public string oldPrice;
		public string saled_price;
		public int sale_percentage;
	}
}
