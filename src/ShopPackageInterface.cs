/*
 * Contract for a shop package asset: its prices and sale, whether it can be bought, what buying
 * grants, and its ShopPackageInfo entry.
 */
using UnityEngine;

public abstract class ShopPackageInterface : ScriptableObject {
	public bool hasSale = true;
	public abstract string oldPrice ();
	public abstract string newPrice ();
	public abstract int sale ();
	public abstract bool isAvailableToBuy ();
	public abstract void buyPackage ();
	public abstract ShopPackageFunction.ShopPackageInfo globalInfo ();
}
