/*
 * Popup that lets the player top up wood, food or electro, either by spending one diamond or by
 * watching a rewarded video ad. It opens through an ApplicationEvents handler for a resource type,
 * and ad rewards arrive through another. The chosen type is kept in currentResource, and every
 * later step reads it: the icons, the space checks and which container receives resources. Both
 * buy paths end in FinalizePurchase, which checks container space again, adds the amount and
 * raises OnPurchaseSucceed. Opening pauses a running game, and closing undoes only that pause.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyResourcesPopup : MonoBehaviour {

	[SerializeField] Image resourceIconLeft;
	[SerializeField] Image resourceIconRight;
	[SerializeField] Sprite[] resourceIcon;

	[SerializeField] Button videoAdButton;
	[SerializeField] Button purchaseButton;

	[SerializeField] Color colorActive;
	[SerializeField] Color colorDisabled;

	[SerializeField] TextMeshProUGUI diamondsNumberMesh;

	ResourceList.ResourceType currentResource;

	bool pausedByPopup;

	/// <summary>
	/// Subscribes before deactivating itself, so the handlers stay registered while the popup is
	/// hidden; ShowPopup turns it back on.
	/// </summary>
	void Start() {
		gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		ApplicationEvents.OnResourcesBuyPopupShow += ShowPopup;
		ApplicationEvents.OnVideoAdRewardPlayer += RewardVideoAdWatched;

		gameObject.SetActive(false);
	}

	void OnDestroy() {
		ApplicationEvents.OnResourcesBuyPopupShow -= ShowPopup;
		ApplicationEvents.OnVideoAdRewardPlayer -= RewardVideoAdWatched;
	}

	/// <summary>
	/// currentResource is set before the button setters run, because both read it for their
	/// free-space checks.
	/// </summary>
	public void ShowPopup(ResourceList.ResourceType resource) {
		gameObject.SetActive(true);
		currentResource = resource;

		// Only a game running at or above normal speed is paused, and pausedByPopup records that
		// the popup owns this pause.
		if (GameManager.GameSpeed >= TimeSettings.NormalGameSpeed) {
			pausedByPopup = true;
			GameUiView.Instance.PauseGame();
		}

		SetPurchaseButton();
		SetVideoAdButton();
		SetDiamondsNumber();

		// resourceIcon is indexed in enum order (0 wood, 1 food, 2 electro), so the array needs at
		// least three sprites.
		switch (resource) {
			case ResourceList.ResourceType.wood:
				resourceIconLeft.sprite = resourceIcon[0];
				resourceIconRight.sprite = resourceIcon[0];

				break;
			case ResourceList.ResourceType.food:
				resourceIconLeft.sprite = resourceIcon[1];
				resourceIconRight.sprite = resourceIcon[1];

				break;
			case ResourceList.ResourceType.electro:
				resourceIconLeft.sprite = resourceIcon[2];
				resourceIconRight.sprite = resourceIcon[2];

				break;
		}
	}

	void SetDiamondsNumber() {
		diamondsNumberMesh.text = IAPManager.Instance.diamondsNumber.ToString();
	}

	/// <summary>
	/// True when the matching container can take resourceCount more units; for example, FreeSpace
	/// 40 and a count of 50 gives false. Any other type also gives false.
	/// </summary>
	bool IsFreeSpaceInContainer(ResourceList.ResourceType resource, int resourceCount) {
		switch (resource) {
			case ResourceList.ResourceType.wood:
				return GameManager.WoodContainer.FreeSpace >= resourceCount;
			case ResourceList.ResourceType.food:
				return GameManager.FoodContainer.FreeSpace >= resourceCount;
			case ResourceList.ResourceType.electro:
				return GameManager.ElectroContainer.FreeSpace >= resourceCount;
		}

		return false;
	}

	bool IsVideoAdReady() {
		// The ad counts as ready only when either ad network has a rewarded ad loaded and
		// AdsManager.GetDatetime() is not below the stored rewarded-ads time.
		int last_time = AdsManager.GetAdsTIME(AdsManager.REWARDED_ADS_TIME_PREF);

		return (AdsManager.Instance.IsAdmobRewardAdLoaded() || AdsManager.Instance.IsUnityRewardedVideoReady()) && !(AdsManager.GetDatetime() < last_time);
	}

	void SetVideoAdButton() {
		// The video button needs both a ready ad and room for ADS_RESOURCES_COUNT units; otherwise
		// it is greyed out and made non-interactable.
		if (IsVideoAdReady() && IsFreeSpaceInContainer(currentResource, IAPManager.ADS_RESOURCES_COUNT)) {
			EnableVideoAdButton();
		} else {
			DisableVideoAdButton();
		}
	}

	void EnableVideoAdButton() {
		videoAdButton.image.color = colorActive;
		videoAdButton.interactable = true;
	}

	void DisableVideoAdButton() {
		videoAdButton.interactable = false;
		videoAdButton.image.color = colorDisabled;
	}

	void SetPurchaseButton() {
		// Paying with diamonds needs at least one diamond and room for DIAMOND_RESOURCES_COUNT
		// units.
		if (IAPManager.Instance.diamondsNumber > 0 && IsFreeSpaceInContainer(currentResource, IAPManager.DIAMOND_RESOURCES_COUNT)) {
			EnablePurchaseButton();
		} else {
			DisablePurchaseButton();
		}
	}

	void EnablePurchaseButton() {
		purchaseButton.image.color = colorActive;
		purchaseButton.interactable = true;
	}

	void DisablePurchaseButton() {
		purchaseButton.image.color = colorDisabled;
		purchaseButton.interactable = false;
	}

	public void OnCloseButtonTapped() {
		gameObject.SetActive(false);

		// PauseGame is called again when the popup paused the game and the speed is still 0 at
		// close, which undoes that pause; a pause the player made stays.
		if (pausedByPopup && GameManager.GameSpeed == 0) {
			GameUiView.Instance.PauseGame();
		}
		pausedByPopup = false;
	}

	public void OnBuyResourceTapped() {
		// remove_ads stays only if currentResource matches no case; FinalizePurchase then adds no
		// resources for it but still raises OnPurchaseSucceed.
		ProductList.ProductType prod = ProductList.ProductType.remove_ads;

		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);

		switch (currentResource) {
			case ResourceList.ResourceType.wood:
				prod = ProductList.ProductType.wood;
				break;
			case ResourceList.ResourceType.food:
				prod = ProductList.ProductType.food;
				break;
			case ResourceList.ResourceType.electro:
				prod = ProductList.ProductType.electro;
				break;
		}

		FinalizePurchase(prod);

		// The button is evaluated again after buying, so spending the last diamond or filling the
		// container disables it.
		SetPurchaseButton();
	}

	public void OnVideoAdTapped() {
		AudioManager.Instance.PlayOnce(AudioManager.Instance.ui_Click);
		AdsManager.Instance.ShowRewardedAd();
	}

	/// <summary>
	/// Runs when ApplicationEvents reports a watched rewarded ad; it maps currentResource to its ad
	/// product, with the same fallback as OnBuyResourceTapped.
	/// </summary>
	void RewardVideoAdWatched() {
		ProductList.ProductType prod = ProductList.ProductType.remove_ads;

		switch (currentResource) {
			case ResourceList.ResourceType.wood:
				prod = ProductList.ProductType.adWood;
				break;
			case ResourceList.ResourceType.food:
				prod = ProductList.ProductType.adFood;
				break;
			case ResourceList.ResourceType.electro:
				prod = ProductList.ProductType.adElectro;
				break;
		}

		FinalizePurchase(prod);

		SetVideoAdButton();
	}

	/// <summary>
	/// Space is checked again here because the container may have filled since the buttons were
	/// set; if a check fails, nothing is added or spent.
	/// </summary>
	public void FinalizePurchase(ProductList.ProductType product) {
		switch (product) {
			case ProductList.ProductType.adWood:
			case ProductList.ProductType.adFood:
			case ProductList.ProductType.adElectro:
				if (IsFreeSpaceInContainer(currentResource, IAPManager.ADS_RESOURCES_COUNT)) {
					AddResources(IAPManager.ADS_RESOURCES_COUNT);
				}
				break;
			case ProductList.ProductType.wood:
			case ProductList.ProductType.food:
			case ProductList.ProductType.electro:
				if (IsFreeSpaceInContainer(currentResource, IAPManager.DIAMOND_RESOURCES_COUNT) && IAPManager.Instance.diamondsNumber > 0) {
					AddResources(IAPManager.DIAMOND_RESOURCES_COUNT);

					// Exactly one diamond is spent per purchase, and the label is refreshed right
					// away.
					IAPManager.Instance.diamondsNumber--;
					SetDiamondsNumber();
				}
				break;
		}

		// Raised for every product, including when the space or diamond check failed and nothing
		// was added.
		ApplicationEvents.OnPurchaseSucceed(product);
	}

	/// <summary>
	/// Adds to the container for currentResource, not for the product type; the two agree because
	/// both come from currentResource.
	/// </summary>
	void AddResources(int addCount) {
		switch (currentResource) {
			case ResourceList.ResourceType.wood:
				GameManager.WoodContainer.ResourcesCount += addCount;
				break;
			case ResourceList.ResourceType.food:
				GameManager.FoodContainer.ResourcesCount += addCount;
				break;
			case ResourceList.ResourceType.electro:
				GameManager.ElectroContainer.ResourcesCount += addCount;
				break;
		}
	}
}
