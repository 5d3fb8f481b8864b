using UnityEngine;

public class BB_RequestOperator : MonoBehaviour {

	public static BB_RequestOperator instance;

	public GameObject ROprator;
	
	//Messeges
	public BB_UIMessage[]	Messges;

	public GameObject[]		Anchors;
	public bool[]			AnchorsStatus;

	//Mini timer
	private float messageEchoTimer = 0f;
	private bool messageRun = false;
	private int mwssageType = 0;
	
	public bool isActivate = false;

	private bool menusHidden = false;

	/// <summary>
	/// The last instance to wake wins; there is no duplicate guard.
	/// </summary>
	void Awake() {
		instance = this;
	}

	//Active operator for any time. In any UI clicks is off
	public void StartOperator(){
		isActivate = true;
		
		HideMenus(true);
		
		ROprator.active = true;
	}
	
	//De-activate operator
	public void EndOperator(){
		isActivate = false;
		
		ROprator.active = false;
		
		HideMenus(false);
	}
	
	public void HideMenus(bool isTrue){
		if(isTrue && !menusHidden)
		{
			// The snapshot is taken only while the menus are shown; hiding twice in a row keeps the
			// first one, so a later restore brings the menus back.
			AnchorsStatus = new bool[Anchors.Length];
			
			if(Anchors.Length > 0){
				for(int i = 0; i < Anchors.Length; i++){
					AnchorsStatus[i] = Anchors[i].active;
				}
			}
		}
		menusHidden = isTrue;
		
		HideStatusOperation(!isTrue);
	}
	
	public void HideStatusOperation(bool status){
		if(Anchors.Length > 0){
			for(int i = 0; i < Anchors.Length; i++){
				if(Anchors[i] != null)
				{
					if(status)
						Anchors[i].active = AnchorsStatus[i];
					else
						Anchors[i].active = false;
				}
			}
		}
	}
	
	public bool GetActivateStatus(){
		return isActivate;
	}
	
	public void Message_NoMoney(){
		MessageStart(1);
	}
	
	/// <summary>
	/// The message appears after echotimer seconds, counted down in Update; 0 shows it on the next
	/// frame.
	/// </summary>
	public void MessageStart(int type, float echotimer = 0f){
		messageEchoTimer = echotimer;
		messageRun = true;
		mwssageType = type;
	}
	
	/// <summary>
	/// type indexes both the message array and the message shown.
	/// </summary>
	public void Message_BuyItem(int type, string title, string price, BB_UIStoreItem selected){
		MessageStart(type);
		Messges[type].SetMessageTitle(title);
		Messges[type].SetMessagePrice(price);
		Messges[type].SaveSelected(selected);
	}
	
	// Update is called once per frame
	void Update () {
		if(messageRun) {
			if(messageEchoTimer > 0){
				messageEchoTimer -= Time.deltaTime;
			}
			else{
				isActivate = true;
				
				HideMenus(true);
				
				Debug.Log("MessageStart");
				Messges[mwssageType].gameObject.SetActive(true);
				
				messageRun = false;
			}
		}
	}
	
	
	/// <summary>
	/// Restores the anchors and hides every message, not only the current one.
	/// </summary>
	public void MessageStop(){
		
		isActivate = false;
		
		HideMenus(false);
		
		Debug.Log("MessageStart");
		
		for(int i = 0 ; i < Messges.Length; i++)
		{
			if(Messges[i] != null)
				Messges[i].gameObject.SetActive(false);
		}
		
	}
}
