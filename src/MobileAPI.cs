/*
 * Provides an offline social API for mobile platforms. On start it copies the inspector's
 * key/value pairs into the shared URL parameter table and checks the platform. It then either
 * reports NotSupported or becomes Initialized, with a current user whose id is the device
 * identifier. Users are cached in the shared user table, so repeated lookups of a known prefixed
 * id return the same object. No purchase is made: a given payment callback receives Canceled, and
 * prices come from the offline item info, labelled in roubles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileAPI : SocialAPI
{
    [Serializable]
    public class CustomParams
    {
        public string key;
        public string value;
    }
    /// <summary>
    /// Entries are applied in list order, so a later duplicate key overwrites an earlier one.
    /// </summary>
    public List<CustomParams> customUrlParams = new List<CustomParams>();
    /// <summary>
    /// Prepended to a raw id to form the lookup key, e.g. "offline_" and "abc" give "offline_abc".
    /// </summary>
    public string userIdPrefix = "offline_";
    public override string UserIdPrefix { get { return userIdPrefix; } }
    public override string Name { get { return "Offline"; } }
    private bool _isMobile;
    public void Awake()
    {
        // Awake runs before the Start coroutine, which then moves the status on to Initializing.
        Status = SocialAPIStatus.NotInitialized;
    }

    public IEnumerator Start()
    {
        Status = SocialAPIStatus.Initializing;
        yield return null;

        foreach (var value in customUrlParams)
        {
            SocialNetwork.UrlParams[value.key] = value.value;
        }

        TestMobile();

        if (!_isMobile)
        {
            Status = SocialAPIStatus.NotSupported;
        }
        else
        {
            Status = SocialAPIStatus.Initialized;
            // GetUserById stores the new user in the shared table, so later lookups for this
            // device reuse it.
            var user = GetUserById(SystemInfo.deviceUniqueIdentifier);
            CurrentUser = user;
        }
    }

    public void TestMobile()
    {
        _isMobile = Application.isMobilePlatform;
    }

    protected override SocialNetworkUser GetUserById(string userId)
    {
        SocialNetworkUser user;
        if (SocialNetwork.Users.TryGetValue(UserIdPrefix + userId, out user))
        {
            return user;
        }
        user = new MobileUser(this, userId);
        SocialNetwork.Users[user.UserIdWidthPrefix] = user;
        return user;
    }

    public override void ShowPaymentsDialog(GoodsDBItemInfo itemInfo, Action<PaymentsDialogStatus> statusCallback)
    {
        Debug.Log("Offline: show payments dialog for: " + itemInfo.name);
        // A non-null callback is told Canceled at once.
        if (statusCallback != null) statusCallback(PaymentsDialogStatus.Canceled);
    }

    public override PaymentsItemInfo GetPaymentsItemInfo( string itemId)
    {
        var goodsInfo = GoodsDB.Instance.GetByItemId(itemId);
        var paymentsInfo = new PaymentsItemInfo();

        paymentsInfo.price = goodsInfo.offlineItemInfo.price;
        paymentsInfo.currency = "Рубли";
        // Decline receives the three word forms to choose from by the price.
        paymentsInfo.currencyWithDeclension = paymentsInfo.price.Decline("Рубль", "Рубля", "Рублей");

        return paymentsInfo;
    }
}
