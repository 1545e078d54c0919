/*
 * A shop entry that shows package packageID from ShopItemPackagesPref and sells it through
 * GlobalFunction.purchaseItemsPackage. It redraws when it is enabled and when ShopPackageFunction
 * reports new prices. It hides itself once its package script says the package can't be bought.
 */
using UnityEngine.Events;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPackageController : MonoBehaviour {
	/// <summary>
	/// Looked up on every access, so packageID must be a valid index into
	/// ShopItemPackagesPref.packages.
	/// </summary>
	private ShopItemPackagesPref.ItemPackageInfo package {
		get { return ShopItemPackagesPref.packages[packageID]; }
	}
	public int packageID;
	public UnityEvent onBought;
	Action onPriceChanged;

	private void Awake () {
		// The handler is removed in OnDestroy. The null and active checks keep it from updating
		// destroyed or hidden entries.
		onPriceChanged = ()=>{
			if(this != null && gameObject.activeInHierarchy){
				UpdateView();
			}
		};
		ShopPackageFunction.onPriceChanged += onPriceChanged;
	}

	private void OnDestroy () {
		ShopPackageFunction.onPriceChanged -= onPriceChanged;
	}
	
	private void OnEnable () {
		UpdateView ();
	}

	public void UpdateView () {
		if(package.script.isAvailableToBuy()){
			transform.Find("Title").GetComponentInChildren<Text>().text = package.title;
			transform.Find("Content/Image").GetComponentInChildren<Image>().sprite = package.image;
			var saleObject = transform.Find("Content/Sale");
			int sale = package.script.sale();
			// The badge is hidden when sale is 0 or 100.
			saleObject.gameObject.SetActive(!(sale == 0 || sale == 100));
			saleObject.GetComponentInChildren<Text>(true).text = "" + sale + "%";
			var buyObject = transform.Find("Buy");
			buyObject.GetComponentInChildren<Text>().text = package.script.newPrice();
			var buyButton = buyObject.GetComponentInChildren<ButtonLurchController>();
			// A fresh UnityEvent replaces the listener from any earlier UpdateView, so each click
			// runs clickedBuy once.
			buyButton.onClicked = new UnityEvent();
			buyButton.onClicked.AddListener(clickedBuy);
		} else {
			// Once inactive, the entry is not redrawn by OnEnable until something reactivates it.
			gameObject.SetActive(false);
		}
	}
	
	public void clickedBuy () {
		Action<bool> callback = (bool isSuccess)=>{
			if(isSuccess){
				package.script.buyPackage();
				// Every entry is redrawn so that any package that became unavailable, such as one
				// whose weapons are now all owned, hides itself.
				ShopItemPackageController[] list = GameObject.FindObjectsOfType<ShopItemPackageController>();
				foreach(ShopItemPackageController item in list){
					item.UpdateView();
				}
				onBought.Invoke();
				ShopCoinController.ItemBuySound ();
			}
		};
		GlobalFunction.purchaseItemsPackage(packageID, callback);
	}
}
