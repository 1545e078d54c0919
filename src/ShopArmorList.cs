/*
 * Keeps the armor catalogue and the player's chosen armor in PlayerPrefs. The catalogue is read
 * from saved JSON or a built-in list of 11 entries, then server prices are merged into entries 1
 * onward and saved back. Ownership depends on time: ArmorPref records a purchase moment in
 * milliseconds, and Armor compares the elapsed seconds with its expiryTime. A trial armor set with
 * setWeaponTrial overrides the saved choice in GetNextUseArmor until the next UpdateWeaponTrial.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class ShopArmorList {
	public static String currentArmorKey = "currentArmor";
	public static GameIntegerPreference TwoPlayerArmorLeft = new GameIntegerPreference ("TPLeft", 0);
	public static GameIntegerPreference TwoPlayerArmorRight = new GameIntegerPreference ("TPRight", 0);
	static String armorsInformationKey = "ArmorsInformation";
	static int TrialWeaponID = -1;
	static bool inTrial = false;

	static Armor[] _armors = null;
	/// <summary>
	/// Built on first read, and later reads return the same array. The server callback writes
	/// list[a-1] into entry a, so entry 0 keeps its local values and list needs at least Length - 1
	/// items.
	/// </summary>
	public static Armor[] armors {
		get {
			if (_armors == null) {
				_armors = getArmorsInformation ();
				GlobalCoinFunction.requestShopArmorValue ((list) => {
					for (int a = 1; a < _armors.Length; a++) {
						_armors[a].price = list[a-1].Coin;
						_armors[a].video = list[a-1].VideoView;
						_armors[a].IAP = list[a-1].IAP;
						_armors[a].DiamondPrice = list[a-1].DiamondPrice;
						_armors[a].IAPSale = list[a-1].IAPSale;
						_armors[a].Saled_IAP = list[a-1].Saled_IAP;
					}
					updateArmorsInformation(_armors);
				});
			}
			return _armors;
		}
	}

	public static int GetNextUseArmor()
	{
		if (inTrial && TrialWeaponID >= 0) {
			return TrialWeaponID;
		}
		return PlayerPrefs.GetInt (currentArmorKey, 0);
	}

	/// <summary>
	/// An ID of 0 or less, or past the end, gives entry 0. If the saved armor is no longer owned,
	/// the owned armor with the highest coin price is used instead: OrderBy sorts ascending, so
	/// LastOrDefault takes the top one. Entry 0 is the last fallback.
	/// </summary>
	public static Armor getCurrentArmor () {
		int ID = PlayerPrefs.GetInt (currentArmorKey, 0);
		if (ID <= 0 || ID >= armors.Length) {
			return armors [0];
		}
		if (armors [ID].isHasBought ()) {
			return armors [ID];
		} else {
			Armor[] listArmor = armors.Where (armor => armor.isHasBought ()).ToArray ();
			if (listArmor.Length > 0) {
				return listArmor.OrderBy (armor => armor.price).LastOrDefault ();
			}
			return armors [0];
		}
	}

	public static void setCurrentArmor(int ID) {
		PlayerPrefs.SetInt (currentArmorKey, ID);
		PlayerPrefs.Save ();
	}

	[System.Serializable]
	public class Armor {
		public int index;
		public string ID;
		public string name;
		public string resourcesImage;
		public string animationImage;
		public String SkillDescription;
		public float boostHealth;
		public float expiryTime;
		public int price;
		public int DiamondPrice;
		public int video;
		public string IAP;
		public string Saled_IAP;
		public float IAPSale;
		public bool isVIP = false;
		/// <summary>
		/// Created on first use with key ID + "pref", so all purchase data for an armor is tied to
		/// its ID string.
		/// </summary>
		private ArmorPref _pref = null;
		public ArmorPref pref {
			get { 
				if (_pref == null) {
					_pref = new ArmorPref (ID + "pref");
				}
				return _pref;
			}
		}

		/// <summary>
		/// If there was never a purchase, the "-1" default makes the elapsed time tens of billions
		/// of seconds, far above 365 days (31,536,000 s).
		/// </summary>
		public bool isHasBought () {
			return pref.getUsedTime () < expiryTime || (isVIP && GamePref.isVipMember.getValue ());
		}

		public Sprite getImage () {
			return Resources.Load<Sprite> (resourcesImage);
		}

		public ShopCharacterAnimationImageController getAnimationImage()
		{
			return Resources.Load<ShopCharacterAnimationImageController>(animationImage);
		}

		public String getPrefabResourcesName () {
			return "Stickman_" + ID;
		}

		public StickmanArcherCharacter prefab () {
			return Resources.Load<StickmanArcherCharacter> (getPrefabResourcesName ());
		}

		/// <summary>
		/// When Saled_IAP is null, blank, or made only of '.', '$', '0' and spaces, as in "0.00 $",
		/// the sale is computed from IAP and IAPSale. Otherwise the stored pair is returned
		/// unchanged.
		/// </summary>
		public IAPSaleInfo getIAPInfo()
		{
			if (Saled_IAP == null || Saled_IAP.Trim ().Length == 0 ||
				Saled_IAP.Replace ('.', ' ').Replace ('$', ' ').Replace ('0', ' ').Trim ().Length == 0) {
				// This is the share of the full price still paid: IAPSale 30 gives 70.
				float SalePercentage = Mathf.Clamp (100 - IAPSale, 0, 100);
				float IAPBase = 0;
				// The '$' sign is dropped before parsing, so "2.99 $" gives a base of 2.99.
				float.TryParse (IAP?.Replace ('$', ' '), out IAPBase);
				float ResultToReturn = 0;
				string ResultPrice = IAP;
				// A share of 0 (IAPSale 100 or more) reports 100 and a share of 100 (IAPSale 0 or
				// less) reports 0. Both keep the IAP text as the price.
				if (SalePercentage == 0) {
					ResultToReturn = 100;
					ResultPrice = IAP;
				} else if (SalePercentage == 100) {
					ResultToReturn = 0;
					ResultPrice = IAP;
				} else {
					// Example: "9.99 $" at IAPSale 30 gives 6.993, rounded to 7. The percent is
					// round(7 / 9.99 * 100) = 70. The price 7 becomes 6.99, so the result is 30
					// off at "6.99".
					float priceHoldValue = IAPBase * (SalePercentage / 100);
					float priceHoldValueFinal = Mathf.Round (priceHoldValue);
					// If rounding lands back on the full price, one whole unit is taken off. For
					// "2.99 $" at 10, the value 2.691 rounds to 3, which matches 2.99, so 2 is
					// used.
					if (Mathf.RoundToInt (priceHoldValueFinal * 2) == Mathf.RoundToInt (IAPBase * 2)) {
						priceHoldValueFinal = Mathf.RoundToInt (IAPBase) - 1;
					}
					if (priceHoldValueFinal == 0) {
						priceHoldValueFinal = 1;
					}
					// Prices above 50 snap to a multiple of 5, so 63 becomes 65.
					if (priceHoldValueFinal > 50) {
						priceHoldValueFinal = Mathf.RoundToInt (priceHoldValueFinal / 5) * 5;
					}
					// The percent is recomputed from the rounded price and snapped to a multiple
					// of 5. In the 2.99 case it gives 67, then 65, so the result is 35 off at
					// "1.99", because whole prices drop by 0.01.
					int HoldActualPercent = Mathf.RoundToInt (priceHoldValueFinal / IAPBase * 100);
					int finalSale = Mathf.RoundToInt (HoldActualPercent / 5f) * 5;
					if (priceHoldValueFinal % 1 == 0) {
						priceHoldValueFinal -= 0.01f;
					}
					ResultToReturn = Mathf.Clamp (100 - finalSale, 0, 100);
					ResultPrice = priceHoldValueFinal + "";
				}
				return new IAPSaleInfo {
					SalePercentage = ResultToReturn,
					OldPrice = IAP,
					SalePrice = ResultPrice
				};
			} else {
				return new IAPSaleInfo {
					SalePercentage = IAPSale,
					OldPrice = IAP,
					SalePrice = Saled_IAP
				};
			}
		}
	}

	[System.Serializable]
	public class ArmorPref {
		private String key;

		public ArmorPref (String key) {
			this.key = key;
		}

		public int getAds () {
			return PlayerPrefs.GetInt (key + "_ads", 0);
		}

		public void addAds (int add) {
			PlayerPrefs.SetInt (key + "_ads", getAds () + add);
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// Returns the purchase moment in seconds. With no purchase, the "-1" default gives -0.001.
		/// </summary>
		public float getBuyTime () {
			long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			String timeString = PlayerPrefs.GetString (key, "-1");
			return long.Parse (timeString) / 1000.0f;
		}

		/// <summary>
		/// If the difference is negative, the stored moment is later than now, and long.MaxValue is
		/// returned. That is far above 365 days, so a timed armor counts as not owned. Entry 0's
		/// float.MaxValue expiry is still larger, so that armor stays owned.
		/// </summary>
		public float getUsedTime () {
			long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			String timeString = PlayerPrefs.GetString (key, "-1");
			long result = currentTime - long.Parse (timeString);
			if(result < 0) {
				return long.MaxValue;
			}
			return result / 1000.0f;
		}

		public int getTrialTimes () {
			return PlayerPrefs.GetInt (key + "_trial", 0);
		}

		public void setTrialTimes (int times) {
			PlayerPrefs.SetInt (key + "_trial", times);
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// Buying again overwrites the moment, which restarts the expiry period.
		/// </summary>
		public void buy () {
			long currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			PlayerPrefs.SetString (key, currentTime + "");
			PlayerPrefs.Save ();
		}
	}

	public class IAPSaleInfo
	{
		public float SalePercentage = 0;
		public string OldPrice;
		public string SalePrice;
	}

	/// <summary>
	/// Uses the built-in list when nothing is saved or the saved list has fewer than 11 entries,
	/// the same minimum updateArmorsInformation requires. Names in a saved list stay as they were
	/// when saved, because they are serialized with the other fields.
	/// </summary>
	public static Armor[] getArmorsInformation()
	{
		Armor[] information = JsonUtility.FromJson<GlobalCoinFunction.ItemList<Armor>>(PlayerPrefs.GetString (armorsInformationKey))?.items;
		if (information == null || information.Length < 11) {
			information = new Armor[] {
				new Armor () {
					// With expiryTime float.MaxValue and no purchase needed, entry 0 is always
					// owned.
					index = 0,
					ID = "none",
					name = GameLanguage.getText ("CharacterNormalName"),
					resourcesImage = "armor_none_image",
					animationImage = "Normal Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterNormalSkill"),
					boostHealth = 0,
					expiryTime = float.MaxValue,
					price = 0,
					video = 0,
					DiamondPrice = 0,
					IAP = "0.00 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 1,
					ID = "santa",
					
					name = GameLanguage.getText ("CharacterSantaName"),
					resourcesImage = "armor_santa_image",
					animationImage = "Santa Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterSantaSkill"),
					boostHealth = 10,
					expiryTime = 365f * 24 * 3600,
					price = 7500,
					video = 0,
					DiamondPrice = 0,
					IAP = "0.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 2,
					ID = "xcap",
					
					name = GameLanguage.getText ("CharacterXCapName"),
					resourcesImage = "armor_xcap_image",
					animationImage = "X-cap Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterXCapSkill"),
					boostHealth = 12,
					expiryTime = 365f * 24 * 3600,
					price = 9000,
					video = 20,
					DiamondPrice = 0,
					IAP = "0.00 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 3,
					ID = "witch",
					 
					name = GameLanguage.getText ("CharacterWitchName"),
					resourcesImage = "armor_witch_image",
					animationImage = "Witch Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterWitchSkill"),
					boostHealth = 15,
					expiryTime = 365f * 24 * 3600,
					price = 0,
					video = 0,
					DiamondPrice = 500,
					IAP = "2.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
					isVIP = true
				},
				new Armor () {
					index = 4,
					ID = "chevalier",
					 
					name = GameLanguage.getText ("CharacterChevalierName"),
					resourcesImage = "armor_chevalier_image",
					animationImage = "Chevalier Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterChevalierSkill"),
					boostHealth = 20,
					expiryTime = 365f * 24 * 3600,
					price = 30000,
					video = 0,
					DiamondPrice = 0,
					IAP = "3.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 5,
					ID = "cowboy",
					 
					name = GameLanguage.getText ("CharacterCowboyName"),
					resourcesImage = "armor_cowboy_image",
					animationImage = "Cowboy Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterCowboySkill"),
					boostHealth = 30,
					expiryTime = 365f * 24 * 3600,
					price = 40000,
					video = 40,
					DiamondPrice = 0,
					IAP = "0.00 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 6,
					ID = "viking",
					 
					name = GameLanguage.getText ("CharacterVikingName"),
					resourcesImage = "armor_viking_image",
					animationImage = "Viking Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterVikingSkill"),
					boostHealth = 40,
					expiryTime = 365f * 24 * 3600,
					price = 80000,
					video = 0,
					DiamondPrice = 0,
					IAP = "8.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 7,
					ID = "zombie",
					 
					name = GameLanguage.getText ("CharacterZombieName"),
					resourcesImage = "armor_zombie_image",
					animationImage = "Zombie Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterZombieSkill"),
					boostHealth = 50,
					expiryTime = 365f * 24 * 3600,
					price = 0,
					video = 0,
					DiamondPrice = 1200,
					IAP = "9.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
					isVIP = true
				},
				new Armor () {
					index = 8,
					ID = "spiderman",
					 
					name = GameLanguage.getText ("CharacterSpidermanName"),
					resourcesImage = "armor_spiderman_image",
					animationImage = "Spiderman Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterSpidermanSkill"),
					boostHealth = 60,
					expiryTime = 365f * 24 * 3600,
					price = 130000,
					video = 120,
					DiamondPrice = 0,
					IAP = "0.00 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
				new Armor () {
					index = 9,
					ID = "ironman",
					 
					name = GameLanguage.getText ("CharacterIronmanName"),
					resourcesImage = "armor_ironman_image",
					animationImage = "Ironman Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterIronmanSkill"),
					boostHealth = 70,
					expiryTime = 365f * 24 * 3600,
					price = 190000,
					video = 0,
					DiamondPrice = 0,
					IAP = "19.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
					isVIP = true
				},
				new Armor () {
					index = 10,
					ID = "hulk",
					 
					name = GameLanguage.getText ("CharacterHulkName"),
					resourcesImage = "armor_hulk_image",
					animationImage = "Hulk Animation Image",
					SkillDescription = GameLanguage.getText ("CharacterHulkSkill"),
					boostHealth = 80,
					expiryTime = 365f * 24 * 3600,
					price = 200000,
					video = 0,
					DiamondPrice = 0,
					IAP = "20.99 $",
					IAPSale = 0.0f,
					Saled_IAP = string.Empty,
				},
			};
		}
		return information;
	}

	public static int getWeaponTrial()
	{
		return TrialWeaponID;
	}

	/// <summary>
	/// A negative ID ends the trial. A non-negative ID is returned by GetNextUseArmor until the
	/// next UpdateWeaponTrial.
	/// </summary>
	public static void setWeaponTrial(int weaponID)
	{
		TrialWeaponID = weaponID;
		inTrial = TrialWeaponID >= 0;
	}

	/// <summary>
	/// Expiry takes two calls. The first clears inTrial, so GetNextUseArmor returns to the saved
	/// armor while getWeaponTrial still reports the ID. The second call resets the ID to -1.
	/// </summary>
	public static void UpdateWeaponTrial()
	{
		if (!inTrial) {
			TrialWeaponID = -1;
		} else {
			inTrial = false;
		}
	}

	public static void updateArmorsInformation(Armor[] list)
	{
		if (list != null && list.Length >= 11) {
			PlayerPrefs.SetString (armorsInformationKey, JsonUtility.ToJson(new GlobalCoinFunction.ItemList<Armor> { items = list }));
			PlayerPrefs.Save ();
		}
	}
}
