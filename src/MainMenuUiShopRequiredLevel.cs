using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar shop's required-level notice: the level an item needs, in the locked colour while the player is below it.
/// </summary>
public class MainMenuUiShopRequiredLevel : MonoBehaviour
{
	public Text _levelText;
	public GameObject _lockMark;
	public Color _reachedColor = Color.white;
	public Color _lockedColor = Color.red;

	public void Setup(int playerLevel, CurrencyCost cost)
	{
		bool reached = playerLevel >= (int)cost.Cost;
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		if(_levelText != null)
		{
			_levelText.text = ((int)cost.Cost).ToString();
			_levelText.color = reached ? _reachedColor : _lockedColor;
		}
		if(_lockMark != null) _lockMark.SetActive(!reached);
	}

	public void Hide()
	{
		if(gameObject.activeSelf) gameObject.SetActive(false);
	}
}
