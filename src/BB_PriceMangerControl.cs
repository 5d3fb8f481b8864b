using UnityEngine;

public class BB_PriceMangerControl : MonoBehaviour {

	public UIInput GoldInput;
	public UILabel Money;
	public UIButton TransferButton;
		
	/// <summary>
	/// Only ASCII digits count as valid; this rejects minus signs and spaces.
	/// </summary>
	string systemSymbols = "1234567890";
	
	public int transferMoneyCfc = 150;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		ManageInput (GoldInput);
		OnSubmit();
	}
	
	/// <summary>
	/// Чекаем не вводит ли чел системных символов
	/// </summary>
	private int Check(string txt) {
		for (int i = 0; i < txt.Length; i++) {
			if (!CheckSymbol(txt[i].ToString())) {
			return i + 1;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Проверка символов не входящих в пул системных
	/// </summary>
	private bool CheckSymbol(string s) {
		for (int i = 0; i < systemSymbols.Length; i++) {
			if (systemSymbols[i].ToString() == s) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Менеджер инпута
	/// </summary>
	private void ManageInput(UIInput Input){
		if( 
		   (
			Input.text.Length > 0 && Check( Input.text) > 0 ))
		 {
			Input.label.gameObject.SetActive(false);
			Input.label.MarkAsChanged();
			Input.label.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Runs every frame, so the cost and button state follow the input live; text that is not all
	/// digits, or a number beyond int range, hides the transfer button.
	/// </summary>
	public void OnSubmit(){
		int _get;
		if (string.IsNullOrEmpty(GoldInput.text) == false && Check(GoldInput.text) == 0 && int.TryParse(GoldInput.text, out _get)) {
			
			// Each gold unit costs the transfer price: 3 gold gives 450 money.
			int _cost = _get * BB_PlayerInfo.instance.GetTransferPrice();
			
			Debug.Log("OnSubmit: " + _get);
			
			if(TransferButton != null)
				TransferButton.gameObject.SetActive(CheckMoney());
			
			Money.text = _cost.ToString();
		}
		else
			TransferButton.gameObject.SetActive(false);
	}
	
	private bool CheckMoney(){
		int _get;
		int.TryParse(GoldInput.text, out _get);
		
		return (BB_PlayerInfo.instance.GetMoney(BB_PlayerInfo.BB_GOLDMONEYTYPE) >= _get && _get > 0);
	}
	
	/// <summary>
	/// Shows the blocking overlay before the server request, then sends money gained and gold spent
	/// as a negative number.
	/// </summary>
	public void TransferProcess() {
		if (CheckMoney()) {
			Debug.Log("TransferProcess");
			
			int _get = System.Convert.ToInt32(GoldInput.text);
			int _cost = _get * BB_PlayerInfo.instance.GetTransferPrice();
			
			BB_RequestOperator.instance.StartOperator();
			PhpVersionTest.I.ConvertMoney(_cost, -_get);
		}
	}
}
