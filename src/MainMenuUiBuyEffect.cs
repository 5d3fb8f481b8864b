/*
 * Shows a bought item's name and icon, fires the BuyEffect animation trigger, then deactivates its
 * own object one second later through a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class MainMenuUiBuyEffect : MonoBehaviour
{
	public Animator _animator;
	public Text _itemName;
	public Image _icon;

    public void StartEffect(BB_Item item)
    {
		_itemName.text = item.GetDisplayName();
        _icon.sprite = item.GetIcon();
		_animator.SetTrigger("BuyEffect");
		StartCoroutine(Effect());
    }

	IEnumerator Effect()
	{
		yield return new WaitForSeconds(1.0f);
		gameObject.SetActive(false);
	}
}
