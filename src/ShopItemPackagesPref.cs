/*
 * Static list of shop packages, indexed by the packageID of ShopItemPackageController. Each entry
 * finds its resources by prefix: "img_" plus resourceName for the sprite, and "script_" plus
 * resourceName for the ShopPackageInterface asset that sets price and contents. Both are loaded on
 * first use and cached. A failed load leaves the cache null, so the next read tries again. Titles
 * join a GameLanguage text with a number and are built once, when the class is first used, so
 * later language changes don't reach them.
 */
using UnityEngine;

public static class ShopItemPackagesPref {
	public class ItemPackageInfo {
		public string resourceName;
		public string title;
		public string description;
		public string[] salePopupItems;
		Sprite _image = null;
		ShopPackageInterface _script = null;

		/// <summary>
		/// For "Pakage_TenisSpearKnife" this loads "img_Pakage_TenisSpearKnife".
		/// </summary>
		public Sprite image {
			get {
				if(_image == null){
					_image = Resources.Load<Sprite>("img_" + resourceName);
				}
				return _image;
			}
		}
		public ShopPackageInterface script {
			get {
				if(_script == null){
					_script = Resources.Load<ShopPackageInterface>("script_" + resourceName);
				}
				return _script;
			}
		}
	}
	
	/// <summary>
	/// Each entry's position is its package ID, so inserting an entry shifts the ID of every later
	/// entry.
	/// </summary>
	static public ItemPackageInfo[] packages = new ItemPackageInfo[] {
		new ItemPackageInfo () {
			resourceName = "Pakage_TenisSpearKnife",
			title = GameLanguage.getText ("PackageWeapon") + " 1",
			description = "Weapons: Tenis + Spear + Knife",
			salePopupItems = new string[]{"PackWeaponTenis","PackWeaponSpear","PackWeaponKnife"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_AxeGrenadeMagicCard",
			title = GameLanguage.getText ("PackageWeapon") + " 2",
			description = "Weapons: Axe + Grenade + Magic Card",
			salePopupItems = new string[]{"PackWeaponAxe","PackWeaponGrenade","PackWeaponMagicCard"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_BottleShovelBrick",
			title = GameLanguage.getText ("PackageWeapon") + " 3",
			description = "Weapons: Bottle + Shovel + Brick",
			salePopupItems = new string[]{"PackWeaponBottle","PackWeaponShovel","PackWeaponBrick"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_BrickShovelAxe",
			title = GameLanguage.getText ("PackageWeapon") + " 4",
			description = "Weapons: Brick + Shovel + Axe",
			salePopupItems = new string[]{"PackWeaponBrick","PackWeaponShovel","PackWeaponAxe"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_TenisBottleMagicCard",
			title = GameLanguage.getText ("PackageWeapon") + " 5",
			description = "Weapons: Tenis + Bottle + Magic Card",
			salePopupItems = new string[]{"PackWeaponTenis","PackWeaponBottle","PackWeaponMagicCard"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_4kCoin10Health15SuperDamage",
			title = GameLanguage.getText ("PackageItemAndCoin") + " 1",
			description = "Combo: 4000 Coins + 10 Health item + 15 Superdamage item",
			salePopupItems = new string[]{"Pack10HealthItem", "PackCoinItem", "Pack15SuperDamageItem"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_4kCoin15SuperDamage15Shield",
			title = GameLanguage.getText ("PackageItemAndCoin") + " 2",
			description = "Combo: 4000 Coins + 15 Superdamage item + 15 Shield",
			salePopupItems = new string[]{"Pack15SuperDamageItem", "PackCoinItem", "Pack15ShieldItem"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_4kCoin15Shield15Freeze",
			title = GameLanguage.getText ("PackageItemAndCoin") + " 3",
			description = "Combo: 4000 Coins + 15 Shield item + 15 Freeze item",
			salePopupItems = new string[]{"Pack15ShieldItem", "PackCoinItem", "Pack15FreezeItem"},
		},
		new ItemPackageInfo () {
			resourceName = "Pakage_15Health15SuperDamage15Shield15Freeze",
			title = GameLanguage.getText ("PackageItemAndCoin") + " 4",
			description = "Combo: 15 x All Item",
			salePopupItems = new string[]{"Pack15HealthItem", "Pack15SuperDamageItem", "Pack15ShieldItem", "Pack15FreezeItem"},
		},
	};
}
