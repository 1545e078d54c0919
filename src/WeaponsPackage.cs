/*
 * Package that grants a set of weapons, matched by resource name without regard to case, with
 * prices from ShopPackageFunction.packagesInfo[itemID]. buyPackage calls buy and setActive on each
 * found weapon in list order. Names that aren't found are only logged.
 */
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "WeaponsPackage", menuName = "StickmanArcher/WeaponsPackage", order = 1)]
public class WeaponsPackage : ShopPackageInterface {
	public int itemID;

	public string[] weapons;

	public override string oldPrice () {
		return ShopPackageFunction.packagesInfo [itemID].oldPrice.getValue ();
	}

	public override string newPrice () {
		return ShopPackageFunction.packagesInfo [itemID].newPrice.getValue ();
	}

	public override int sale () {
		return ShopPackageFunction.packagesInfo [itemID].sale.getValue ();
	}

	public override void buyPackage () {
		foreach (string weapon in weapons) {
			WeaponPref.WeaponProperty property = WeaponPref.weapons.FirstOrDefault (wp => wp.resourceName.Equals (weapon, System.StringComparison.OrdinalIgnoreCase));
			if (property != null) {
				property.buy (true);
				property.setActive ();
			} else {
				Debug.LogError ("Not found weapon " + weapon);
			}
		}
	}

	/// <summary>
	/// Returns true at the first listed weapon not yet owned, and false when all are owned. Names
	/// are checked in order, so an unknown name returns false unless an unowned weapon comes before
	/// it.
	/// </summary>
	public override bool isAvailableToBuy () {
		foreach (string weapon in weapons) {
			WeaponPref.WeaponProperty property = WeaponPref.weapons.FirstOrDefault (wp => wp.resourceName.Equals (weapon, System.StringComparison.OrdinalIgnoreCase));
			if (property != null) {
				if (!property.isTakeOwn ()) {
					return true;
				}
			} else {
				return false;
			}
		}
		return false;
	}

	public override ShopPackageFunction.ShopPackageInfo globalInfo () {
		return ShopPackageFunction.packagesInfo [itemID];
	}
}
