/*
 * Shows a modal message box with a title and text, and hides the other menus through
 * BB_RequestOperator while it is open; CloseWindow reverses both steps.
 */
using UnityEngine;

public class BB_MessageLoadout : MonoBehaviour 
{
	
	public static BB_MessageLoadout instance;
	
	
	public GameObject _messageGO;
	
	public UILabel _messageTitle;	
	public UILabel _messageMsg;		
	
	
	private void Awake()
	{
		instance = this;
	}
	
	void Update () 
	{
	}

	public void InitWindow(string msg, string title)
	{
		_messageMsg.text = msg;
		_messageTitle.text = title;
		
		BB_RequestOperator.instance.HideMenus(true);

        _messageGO.SetActive(true);


	}

	public void CloseWindow()
	{
        _messageGO.SetActive(false);
		BB_RequestOperator.instance.HideMenus(false);
	}

}
