/*
 * Shows the price row of the upgrade table with one cell per level; each cell holds a money price,
 * a gold price or an owned mark.
 */
using UnityEngine;

public class UIStatPrice : MonoBehaviour 
{
	public GameObject Stat;

	public GameObject[] StatMoney;
	public GameObject[] StatGold;

	public UILabel[] StatPriceMoney;
	public UILabel[] StatPriceGold;
	public UILabel[] StatPriceOk;


	public int CurParametr = 0;

    void Start()
    {
    }

    void Update()
    {
    }


    public void SetStatParamets(int i, int money, int gold,  bool ok)
    {
	
		// Later checks override earlier ones. With money 50 and gold 10, only the gold price
		// shows, and ok hides both prices and shows the mark.
		if (money > 0) {
			StatPriceMoney [i].text = money.ToString ();
			StatGold[i].SetActive (false);
		}
		StatMoney[i].SetActive (money > 0);

		if (gold > 0) {
			StatPriceGold [i].text = gold.ToString ();
			StatMoney[i].SetActive (false);
		}
		StatGold[i].SetActive (gold > 0);

		if (ok) {
			StatGold [i].SetActive (false);
			StatMoney [i].SetActive (false);
		}
		StatPriceOk[i].gameObject.SetActive (ok);
    }


}
