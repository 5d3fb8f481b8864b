using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buy button of one currency in the hangar shop; MainMenuUiShopBehaviour writes its price.
/// </summary>
public class MainMenuUiShopPriceButton : MonoBehaviour
{
	public CurrencyType _curencyType;
	public Button _buyButton;
	public Text _costText;
	public Animator _animator;

	/// <summary>
	/// Draws the player's eye to this button.
	/// </summary>
	public void Hightlight()
	{
		if(_animator != null)
		{
			_animator.SetTrigger("Highlight");
		}
	}
}
