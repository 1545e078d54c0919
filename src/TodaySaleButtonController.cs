/*
 * A button that opens whichever sale is running, and destroys itself if it is enabled while no
 * sale runs. When both sales run, an even count opens the package popup and an odd count opens the
 * armor notice.
 */
using UnityEngine;

public class TodaySaleButtonController : MonoBehaviour {
	/// <summary>
	/// Static, so the alternation carries over between button instances. It grows on every click.
	/// </summary>
	static int count = 0;

	void Awake () {
	
	}

	void OnEnable () {
		if (!SalePopupController.isHasSale () && !BuyArmorNotificationController.isSaleNotification()) {
			Destroy (gameObject);
		}
	}

	public void buttonClicked () {
		bool Check5PackageSale = SalePopupController.isHasSale ();
		bool CheckArmorPopupSale = BuyArmorNotificationController.isSaleNotification ();
		if (Check5PackageSale && CheckArmorPopupSale) {
			if (count % 2 == 0) {
				SalePopupController.showSalePopup (false);
			} else {
				BuyArmorNotificationController.ShowSaleNotification ();
			}
		} else if (Check5PackageSale) {
			SalePopupController.showSalePopup (false);
		} else if (CheckArmorPopupSale) {
			BuyArmorNotificationController.ShowSaleNotification ();
		}
		count++;
	}
}
