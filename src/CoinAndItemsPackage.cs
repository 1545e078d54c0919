/*
 * Package asset that grants coins and four kinds of items, with its prices and sale read from
 * ShopPackageFunction.packagesInfo[itemID]. It can always be bought. After buyPackage adds the
 * amounts, it refreshes the coin display and every ItemNumberCountController in the scene so the
 * shown counts match the new totals.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopPackage", menuName = "StickmanArcher/ShopPackage", order = 1)]
public class CoinAndItemsPackage : ShopPackageInterface {
	public int itemID;
	
	public int coins;
	public int healthItems;
	public int superdamageItems;
	public int shieldItem;
	public int freezeItem;

	public override string oldPrice () {
		return ShopPackageFunction.packagesInfo [itemID].oldPrice.getValue ();
	}

	public override string newPrice () {
		return ShopPackageFunction.packagesInfo [itemID].newPrice.getValue ();
	}

	public override int sale () {
		return ShopPackageFunction.packagesInfo [itemID].sale.getValue ();
	}

	public override bool isAvailableToBuy () {
		return true;
	}

	public override void buyPackage () {
		// Amounts of zero or less are skipped, so a package can leave any of these fields at 0.
		if (coins > 0) {
			GamePref.addCoin (coins);
			CoinController.UpdateUIAll (0, 0.6f);
		}
		if (healthItems > 0) {
			ItemPref.addHealthItem (healthItems);
		}
		if (superdamageItems > 0) {
			ItemPref.addSuperDamageItem (superdamageItems);
		}
		if (shieldItem > 0) {
			ItemPref.addShieldItem (shieldItem);
		}
		if (freezeItem > 0) {
			ItemPref.addFreezeItem (freezeItem);
		}
		ItemNumberCountController[] buttons = MonoBehaviour.FindObjectsOfType <ItemNumberCountController> ();
		foreach (ItemNumberCountController button in buttons) {
			button.UpdateNumberCount ();
		}
	}

	public override ShopPackageFunction.ShopPackageInfo globalInfo () {
		return ShopPackageFunction.packagesInfo [itemID];
	}
}
