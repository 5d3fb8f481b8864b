/*
 * Fills a conversion row's two labels and runs purchases. Start shows the source amount and either
 * a fixed target amount or a payment item's price. BuyGolds routes the configured _convertFunc
 * either to a payment dialog or to a money conversion request.
 */
using UnityEngine;

public class UIConvertorLabel : MonoBehaviour {

	public UILabel _converFromLabel;
	public UILabel _converToLabel;
	public bool GoldConvertor;
	public int _convertFrom1 = 1;
	public int _convertTo1 = 1;
	public string _convertFunc = "toGold";
    public string ConvertFuncPhp = "goldcoint10";
	public float _timeOut = 20f;
	
	// Use this for initialization
	void Start ()
    {

        Debug.Log(ConvertFuncPhp);
        // Looked up by ConvertFuncPhp on every Start, but its price is shown only when
        // GoldConvertor is set.
        PaymentsItemInfo p = SocialNetwork.GetPaymentsItemInfo(ConvertFuncPhp);

        Debug.Log("WORX");
	    _converFromLabel.text = _convertFrom1.ToString();
		_converToLabel.text = GoldConvertor == false ? _convertTo1.ToString() : p.price.ToString();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Opens the payment dialog for the goods entry of itemId. The request operator is started and
    /// ended under the same API-type check, so the two calls pair up. A successful payment reloads
    /// the profile before the operator ends.
    /// </summary>
    public void ShowPayment(string itemId)
    {
        if (!(SocialNetwork.GetAPI() is OdnoklassnikiAPI))
        {
            BB_RequestOperator.instance.StartOperator();
        }

        Kostyl.CancelFullScreenForPopup();

        SocialNetwork.Instance.ShowPaymentsDialog(GoodsDB.Instance.GetByItemId(itemId), delegate(PaymentsDialogStatus t)
        {
            if (t == PaymentsDialogStatus.Success)
            {
                PhpVersionTest.I.GetProfile(string.Empty, true);

            }
            if (!(SocialNetwork.GetAPI() is OdnoklassnikiAPI))
            {
                BB_RequestOperator.instance.EndOperator();
            }
        });
    }



	public void BuyGolds()
    {
		Debug.Log( "BuyGolds: " + _convertFunc);
        // Each Gold id is passed through as the payment item id; any value not listed does
        // nothing.
        switch (_convertFunc)
        {
            case "Gold1":
                {
                    ShowPayment(_convertFunc);
                    break;
                }
            case "Gold7":
                {
                    ShowPayment(_convertFunc);
                    break;
                }
            case "Gold15":
                {
                    ShowPayment(_convertFunc);
                    break;
                }
            case "Gold100":
                {
                    ShowPayment(_convertFunc);
                    break;
                }
            case "Gold250":
                {
                    ShowPayment(_convertFunc);
                    break;
                }



            case "toMoney":
                {
                    // Converts only when money type 1 covers _convertFrom1; with from 10 and to
                    // 100, ConvertMoney gets 100 and -10.
                    if (BB_PlayerInfo.instance.GetMoney(1) >= _convertFrom1)
                    {
                        BB_RequestOperator.instance.StartOperator();
                        PhpVersionTest.I.ConvertMoney(_convertTo1, -_convertFrom1);
                    }
                    break;
                }
         }
	}
}
