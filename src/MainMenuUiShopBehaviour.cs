/*
 * Drives the main menu shop panel for the item chosen in MainMenuUiItemSelector. Each frame,
 * Update writes the price texts on the buttons. It also blocks the first button when the player's
 * level, derived from experience, is below a LEVEL cost. Gold purchases are confirmed in a message
 * box, spent through CurrencyBehaviour and finished in OnBuyCompleted; with too little gold, the
 * premium packs open through MainMenuUiTransfer. Three item ids unlock by video instead: one
 * PlayerPrefs counter, shared by all three, counts views, and the Evlalio methods raise it or
 * spend it and pass the id to BillingManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MainMenuUiShopBehaviour : MonoBehaviour {

  public MainMenuUiShopRequiredLevel _requairedLevel;
  public List<MainMenuUiShopPriceButton> _PriceButtons;

  public MainMenuUiBuyEffect _buyEffect;

  /// <summary>
  /// Scene objects are looked up once in Awake and are not searched for again afterwards.
  /// </summary>
  private MainMenuUiItemSelector _selector;
  private CurrencyBehaviour _curencyBehaviour;
  private MainMenuUiMessageBox _messageBox;
  private MainMenuUiState _uiState;

  public AudioClip _buyCompletedSound;

  private void Awake() {
    _selector = FindObjectOfType<MainMenuUiItemSelector>();
    _curencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
    _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
    _uiState = FindObjectOfType<MainMenuUiState>();
    _requairedLevel.Hide();
  }

  private void Start() {

  }

  private void Update()
  {


    if (_selector == null)
    {
        return;
    }
    // While the selector reports HaveSelectedItem, nothing is refreshed, so texts and button
    // states stay as last written.
    if (_selector.HaveSelectedItem == true) {
      return;
    }

        if (_selector.Offer != null)
        {


            foreach (MainMenuUiShopPriceButton priceButton in _PriceButtons)
            {
                // Default text. A button whose currency matches no cost keeps "0" and gets the
                // free label below.
                string shopText = "0";
                CurrencyType currency = priceButton._curencyType;

                foreach (var cost in _selector.Offer.GetCosts())
                {

                    // A REAL cost on a REAL button takes the item's localized store price. Three
                    // ids replace that price with a fixed label, the shared counter and the views
                    // needed (1, 3 or 5); with the counter at 2, item_f117 shows the label
                    // followed by "2/3". Either way, the cost loop stops at the first REAL cost.
                    if (cost.Type == CurrencyType.REAL && currency == CurrencyType.REAL)
                    {
                        shopText = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(_selector.Offer.gameObject.GetComponent<BB_Item>()._dBidx).LocalizedPrice.ToString();
                        if (_selector.Offer.gameObject.GetComponent<BB_Item>()._dBidx.Equals("item_su47"))
                        {
                            shopText = "视频领取"+PlayerPrefs.GetInt("zjzvideotimesplane", 0) + "/1";
                            break;
                        }
                        if (_selector.Offer.gameObject.GetComponent<BB_Item>()._dBidx.Equals("item_f117"))
                        {
                            shopText = "视频领取" + PlayerPrefs.GetInt("zjzvideotimesplane", 0) + "/3";
                            break;
                        }
                        if (_selector.Offer.gameObject.GetComponent<BB_Item>()._dBidx.Equals("item_c_x1"))
                        {
                            shopText = "视频领取" + PlayerPrefs.GetInt("zjzvideotimesplane", 0) + "/5";
                            break;
                        }
                        break;
                    }
                    // This branch does not break, so when several costs share the button's
                    // currency, the last one wins.
                    if (cost.Type == currency)
                    {
                        shopText = cost.Cost.ToString();
                    }

                }
              // Re-enabled every frame before the level check below, so a lock from an earlier
              // frame clears once the level is met.
              priceButton._buyButton.interactable = true;

             

              // An exact "0", from a zero cost or from no matching cost, is shown as the fixed
              // free label.
              priceButton._costText.text = (shopText == "0")
                    ? "免费领取"
                    : shopText.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            
                  HideRequairedLevel();


                  foreach (var cost in _selector.Offer.GetCosts())
                  {
                      // Only the first LEVEL cost is handled, since both outcomes below leave the
                      // loop.
                      if (cost.Type == CurrencyType.LEVEL)
                      {
                          Currency currency = null;
                          if (_curencyBehaviour != null)
                          {
                              currency = _curencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE);
                          }
                          var level = BB_PlayerInfo.instance.RecalculateLevel(currency.Value);

                          if (currency == null)
                          {
                              throw new NullReferenceException("No level currency");
                          }

                          // The panel receives the level computed from the EXPIRIENCE currency,
                          // together with the LEVEL cost.
                          _requairedLevel.Setup(level, cost);
            
                          // For example, level 7 against cost 5 leaves the buttons enabled; level
                          // 3 locks the first one.
                          if (level >= cost.Cost) {
                            break;
                          }

                          // level bloked
                          _PriceButtons.First()._buyButton.interactable = false;
                          break;
                      }
                  }
                  
        }
  }

  public void HideRequairedLevel()
  {
    _requairedLevel.Hide();
  }

  /// <summary>
  /// Returns the first button with the matching currency, or null when there is none.
  /// </summary>
  public MainMenuUiShopPriceButton GetPriceButtonByCurrencyType(CurrencyType type) {
    foreach (MainMenuUiShopPriceButton priceButton in _PriceButtons) {
      if (priceButton._curencyType == type) {
        return priceButton;
      }
    }

    return null;
  }

  /// <summary>
  /// Keeps the last cost of the requested type and returns 0 when none matches. It needs
  /// _selector.Offer to be set.
  /// </summary>
  private ObscuredInt GetPriceByCurency(CurrencyType type) {
       ObscuredInt price = 0;

      // Find it
      foreach (var cost in _selector.Offer.GetCosts()) {
          if (cost.Type == type) {
              price = cost.Cost;
          }
        if (type == CurrencyType.REAL) {
            Debug.Log("+++ the price: " + price);
        }
      }

      return price;
  }

  public void HighlightPremiumButton() {
		Debug.Log("====>MainMenuUiShopBehaviour.HighlightPremiumButton");
    // The premium button is the HARD one; without a HARD button, nothing is highlighted.
    MainMenuUiShopPriceButton priceButton = GetPriceButtonByCurrencyType(CurrencyType.HARD);
    if (priceButton == null) {
      return;
    }

    priceButton.Hightlight();
  }

  public void BuyOnGold() {

    Debug.Log("====>MainMenuUiShopBehaviour.BuyOnGold");
    if (_curencyBehaviour == null) {
      throw new NullReferenceException("Currency behaviour is null");
    }

    // If the HARD price is affordable, a confirm box opens with OnAcceptBuyByGold as its accept
    // callback. Otherwise the premium menu opens on tab 0.
    if (_curencyBehaviour.HaveMoneyForCost(CurrencyType.HARD, GetPriceByCurency(CurrencyType.HARD))) {
      _messageBox.ShowMessageBox("确认", "确定要购买该项目吗？",
          MainMenuUiMessageBoxType.MessageChoose, OnAcceptBuyByGold, null, true);
    } else {
      OnAcceptGoingToBank();
    }
  }

  public void BuyOnReal() {
      if (_curencyBehaviour == null)
      {
        
          throw new NullReferenceException("Currency behaviour is null");
      }

      // The id comes from the BB_Item reached through the selected item's Ship component, so the
      // selection must carry a Ship.
      string productID = _selector.SelectedItem.GetComponent<Ship>().GetComponent<BB_Item>()._dBidx;

      Debug.Log("====>MainMenuUiShopBehaviour.BuyOnReal====" + productID);


      // Only these three ids do anything; any other id falls through every branch. Their
      // thresholds (1, 3, 5) must match the "/N" text in Update and the amounts
      // EvlalioClickSuccess subtracts.
      if (productID.Equals("item_su47"))
      {

          // At or above the threshold, the request string carries this GameObject's name,
          // EvlalioClickSuccess and "unlockplane", the value that method checks for. Below it, the
          // string carries EvlalioAddplaneTimes and "addtimes". For example, counter 2 on
          // item_f117 sends the addtimes request.
          if (PlayerPrefs.GetInt("zjzvideotimesplane", 0) >= 1)
          {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioClickSuccess,unlockplane");
              
          }
          else {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioAddplaneTimes,addtimes");
          }

      }

      else if (productID.Equals("item_f117"))
      {
          if (PlayerPrefs.GetInt("zjzvideotimesplane", 0) >= 3)
          {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioClickSuccess,unlockplane");
              
          }
          else
          {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioAddplaneTimes,addtimes");
          }
      }
      else if (productID.Equals("item_c_x1"))
      {
          if (PlayerPrefs.GetInt("zjzvideotimesplane", 0) >= 5)
          {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioClickSuccess,unlockplane");
              
          }
          else
          {
              var j = new AndroidJavaClass("edu.Ka");
              j.CallStatic("showKds", "video", 17, name + ",EvlalioAddplaneTimes,addtimes");
          }
      }


  }

  /// <summary>
  /// Opens tab 0 of the premium menu; a MainMenuUiTransfer must be in the scene.
  /// </summary>
  private void OnAcceptGoingToBank() {
      var menuTransfer = FindObjectOfType<MainMenuUiTransfer>();
      menuTransfer.OpenGCPacks();
  }

  /// <summary>
  /// Same as above, but opens tab 1.
  /// </summary>
  private void OnAcceptGoingToBankSoft() {
      var menuTransfer = FindObjectOfType<MainMenuUiTransfer>();
      menuTransfer.OpenCCPacks();
  }

  public void OnAcceptBuyBySoft() {
    OnAcceptBuy(CurrencyType.SOFT);
  }

  public void OnAcceptBuyByGold() {
    OnAcceptBuy(CurrencyType.HARD);
  }

  /// <summary>
  /// Affordability is checked again at accept time, because this runs after the check that opened
  /// the dialog. If the money is short, it throws instead of spending.
  /// </summary>
  private void OnAcceptBuy(CurrencyType currency) {
    if (_curencyBehaviour == null) {
      throw new NullReferenceException("Currency behaviour is null");
    }

    ObscuredInt price = GetPriceByCurency(currency);
    // Spend money
    if (_curencyBehaviour.HaveMoneyForCost(currency, price)) {
      _curencyBehaviour.SpendCurrency(currency, price);
      OnBuyCompleted();
    } else {
      throw new NullReferenceException("Unknown error, like a cheats");
    }
  }

  /// <summary>
  /// Plays the sound at the main camera, starts the buy effect for the selected item, then unlocks
  /// the selected item in the selector.
  /// </summary>
  private void OnBuyCompleted() {
    if (_buyCompletedSound != null) {
        BB_AudioSys.instance.Play(_buyCompletedSound, Camera.main.transform, 1.0f, 1.0f, true, false);
    }

    if (_buyEffect != null) {
      _buyEffect.gameObject.SetActive(true);
      _buyEffect.StartEffect(_selector.SelectedItem.GetComponent<BB_Item>());
    }

    if (_selector != null) {
			Debug.Log("====>MainMenuUiShopBehaviour.OnBuyCompleted");
      _selector.UnlockSelectItem();
    }

  }



    //看视频加时
  public void EvlalioAddplaneTimes(string re)
  {

      Debug.Log("====>MainMenuUiShopBehaviour.EvlalioAddplaneTimes====" + re);
      // Exactly "addtimes" adds one to the counter shared by all three ids. Any value containing
      // "adfail" shows a toast through edu.Ka, and anything else is ignored.
      if (re.Equals("addtimes"))
      {
          
          int i = PlayerPrefs.GetInt("zjzvideotimesplane", 0);
          i++;
          PlayerPrefs.SetInt("zjzvideotimesplane", i);

          return;
      }

      if (re.Contains("adfail"))
      {
          var j = new AndroidJavaClass("edu.Ka");
          j.CallStatic("toast", "暂无广告");

      }

  }

  //看视频解锁
  public void EvlalioClickSuccess(string re)
  {
      Debug.Log("====>MainMenuUiShopBehaviour.EvlalioClickSuccess====" + re);
      // Only "unlockplane" unlocks. The id is read again from the current selection, so the item
      // selected now, not the one selected at request time, pays from the counter and goes to
      // BillingManager.
      if (re.Equals("unlockplane"))
      {
          string productID = _selector.SelectedItem.GetComponent<Ship>().GetComponent<BB_Item>()._dBidx;
          Debug.Log("====>MainMenuUiShopBehaviour.EvlalioClickSuccess====" + productID);

          //切换vip 飞机
          if (productID.Equals("item_su47"))
          {

              int i = PlayerPrefs.GetInt("zjzvideotimesplane", 0);
              i--;
              PlayerPrefs.SetInt("zjzvideotimesplane", i);
              

          }
          else if (productID.Equals("item_f117"))
          {
              // Subtracts the same threshold that BuyOnReal checked; for example, a counter of 4
              // on item_f117 becomes 1.
              int i = PlayerPrefs.GetInt("zjzvideotimesplane", 0);
              i -= 3;
              PlayerPrefs.SetInt("zjzvideotimesplane", i);
              
          }
          else if (productID.Equals("item_c_x1"))
          {
              int i = PlayerPrefs.GetInt("zjzvideotimesplane", 0);
              i -= 5;
              PlayerPrefs.SetInt("zjzvideotimesplane", i);
              
          }

          // Completion is handed to BillingManager by product id, and a BillingManager must be in
          // the scene.
          BillingManager bmgr = FindObjectOfType<BillingManager>();
          bmgr.OnPurchaseCallByProductID(productID);
          

          return;
      }

      if (re.Contains("adfail"))
      {
          var j = new AndroidJavaClass("edu.Ka");
          j.CallStatic("toast", "暂无广告");

      }

  }

}
