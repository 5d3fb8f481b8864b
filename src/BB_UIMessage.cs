/*
 * Drives a purchase confirmation message. It holds the store item saved through SaveSelected and
 * shows a title and price. On confirmation it closes the message and sends the buy order to
 * BB_UIStore with the goldBuy flag.
 */
using UnityEngine;

public class BB_UIMessage : MonoBehaviour
{
    public BB_UIStoreItem Selected;
    public UILabel Title;
    public UILabel Price;
    public bool goldBuy;

    void Start () 
    {

    }

    void Update () 
    {

    }

    public void ActivatePriceManager() 
    {
        MessageStop();
        Debug.Log("ADSDASD");
    }

    public void ProcessBuy() 
    {
        MessageStop();
        if (Selected!=null) 
        { 
            BB_UIStore.instance.BuyOrder(Selected, goldBuy);
            // Clearing Selected makes a repeated confirmation do nothing until SaveSelected is
            // called again.
            Selected = null;
        }
            
    }

    public void MessageStop() 
    {
        BB_RequestOperator.instance.MessageStop();
    }

    public void SetMessageTitle(string title) 
    {
        Title.text = title;
    }

    public void SetMessagePrice(string title) 
    {
        Price.text = title;
    }

    public void SaveSelected(BB_UIStoreItem selected) 
    {
        Selected = selected;
    }
}
