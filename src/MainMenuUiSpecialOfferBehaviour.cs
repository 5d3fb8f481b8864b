using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The special-offer window: it opens on start with the named package of the premium shop while that package can be
/// bought, and closes once it is claimed or the player closes it.
/// </summary>
public class MainMenuUiSpecialOfferBehaviour : MonoBehaviour
{
	public string _packageName;
	public GameObject _window;
	public Text _nameText;
	public Text _descriptionText;
	public Text _discountText;

	private PremiumPackagesItem _package;

	private void Start()
	{
		UOW_PremiumShop shop = FindObjectOfType<UOW_PremiumShop>();
		_package = shop != null ? shop.GetPackageByName(_packageName) : null;

		if(_package == null || !MainMenuUiPackagesBehaviour.IsPackageAvailable(_package))
		{
			CloseWindow();
			return;
		}

		if(_nameText != null) _nameText.text = _package.Name;
		if(_descriptionText != null) _descriptionText.text = _package.Description;
		if(_discountText != null) _discountText.text = "x" + _package.DiscountValue;
		GetWindow().SetActive(true);
	}

	public void Buy()
	{
		if(_package == null || !MainMenuUiPackagesBehaviour.IsPackageAvailable(_package)) return;
		MainMenuUiPackagesBehaviour.RequestPurchase(_package.Name);
	}

	public void CloseWindow()
	{
		GetWindow().SetActive(false);
	}

	private GameObject GetWindow()
	{
		return _window != null ? _window : gameObject;
	}
}
