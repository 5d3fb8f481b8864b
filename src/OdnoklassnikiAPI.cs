/*
 * Connects the game to Odnoklassniki through page JavaScript run with ExternalEval, and receives
 * replies as SendMessage calls to this object's methods by GameObject name. Start waits for URL
 * parameters and checks that FAPI exists. It then initializes it, loads the current user and both
 * friend lists, and marks the API Initialized. Api only queues a request; Update sends one at a
 * time, spaced at least 0.35 s apart, registering it by a GUID. ODKApiResult matches the reply by
 * that id, fills the request and runs its callback. Unknown users are batched into users.getInfo
 * calls whose results ParseUserList copies onto user objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OdnoklassnikiAPI : SocialAPI
{
    #region ODK Wall Post

    public override bool IsSupportWallPost
    {
        get { return true; }
    }

    public override void SaveWallPost(byte[] image, string message = null, string url = null, Action<bool, string> onEndCallback = null, string imageName = "photo.png", string imageFormat = "image/png")
    {
        // The outcome arrives only through onEndCallback, after the coroutine finishes.
        StartCoroutine(SaveWallPostCoroutine(image, message, url, onEndCallback, imageName, imageFormat));
    }

    /// <summary>
    /// Asks for an upload URL and photo id, posts the image there, reads that photo's token from
    /// the reply, then commits with it. Each API step waits on isDone because Api only queues and
    /// Update does the sending.
    /// </summary>
    private IEnumerator SaveWallPostCoroutine(byte[] image, string message , string url , Action<bool, string> onEndCallback , string imageName, string imageFormat)
    {
        string uploadUrl = null;
        string photoId = null;
        // берем url для загрузки фото и id загружаемого фото
        var request = Api(new
        {
            method = "photosV2.getUploadUrl",
            uid = CurrentUser.UserId,
            gid = groupId,
            aid = albumId
        }, r =>
        {
            // ODKApiResult sets isDone and runs this callback in the same call, so these locals
            // are filled once the wait loop below exits.
            uploadUrl = r.answer.GetHashtable("response").GetString("upload_url");
            // Only the first photo id is used; it keys this photo's entry in the upload reply.
            photoId = (string)r.answer.GetHashtable("response").GetArray("photo_ids")[0];
        });

        while (!request.isDone) yield return null;

        // формируем запрос на сервер одноклассников для загрузки фото
        WWWForm form = new WWWForm();
        form.AddBinaryData("pic1", image, imageName, imageFormat);
        
        Debug.Log("1. uploadUrl = " + uploadUrl);

        // загружаем фотографию на сервер одноклассников
        var uploader = new WWW(uploadUrl, form);
        // Yielding a WWW suspends the coroutine until the upload completes.
        yield return uploader;
        Debug.Log("2. uploader.text = " + uploader.text);
        Debug.Log("3. uploader.text.Trim() = " + uploader.text.Trim());

        //парсим ответ
        var result = JSON.JsonDecode(uploader.text) as Hashtable;
        var photos = result.GetHashtable("photos");
        var photo = photos.GetHashtable(photoId);
        var token = photo.GetString("token");
        // Without a token the post is reported as failed and no commit is sent.
        if (token == null)
        {
            if (onEndCallback != null) onEndCallback(false, "Пост в альбом не выполнен");
            yield break;
        }

        //подтверждаем загрузку
        request = Api(new
        {
            method = "photosV2.commit",
            token = token,
            photoId = photoId
        }, r => { });

        while (!request.isDone) yield return null;

        // The status comes from the first committed photo; a missing or empty array yields null.
        var committed = request.answer.GetHashtable("response").GetArray("photos");
        var res = committed == null || committed.Count == 0 ? null : committed[0] as Hashtable;
        
        // Only the exact status "SUCCESS" reports success; any other value reports failure.
        if (res.GetString("status") == "SUCCESS")
        {
            if (onEndCallback != null) onEndCallback(true, "Пост в альбом выполнен");
        }
        else
        {
            if (onEndCallback != null) onEndCallback(false, "Пост в альбом не выполнен");
        }
    }

    #endregion

    /// <summary>
    /// Sent as aid and gid when requesting the upload URL.
    /// </summary>
    public string albumId;
    public string groupId;

    public string userIdPrefix = "odk_";

    public override string UserIdPrefix
    {
        get { return userIdPrefix; }
    }

    public override string Name
    {
        get { return "Одноклассники"; }
    }

    /// <summary>
    /// A cache hit returns the stored user; a miss creates an MMUser and queues its raw id so
    /// Update requests its profile.
    /// </summary>
    protected override SocialNetworkUser GetUserById(string userId)
    {
        SocialNetworkUser user;
        if (SocialNetwork.Users.TryGetValue(UserIdPrefix + userId, out user))
        {
            return user;
        }
        user = new MMUser(this, userId);
        usersToLoad.Add(userId);
        return user;
    }

    public override PaymentsItemInfo GetPaymentsItemInfo(string itemId)
    {
        var goodsInfo = GoodsDB.Instance.GetByItemId(itemId);
        var paymentsInfo = new PaymentsItemInfo();

        paymentsInfo.price = goodsInfo.odkItemInfo.price;
        paymentsInfo.currency = "ОК";
        // The label is the same for every amount, so no declension is applied.
        paymentsInfo.currencyWithDeclension = "ОК";

        return paymentsInfo;
    }

    private bool _isNetworkDetected;

    /// <summary>
    /// Minimum seconds between two sent API calls, enforced in Update.
    /// </summary>
    private const float TimeBetweenRequests = 0.35f;

    /// <summary>
    /// Static, so the spacing is shared by all instances of this component.
    /// </summary>
    private static float _lastApiCall;

    public IEnumerator Start()
    {
        Status = SocialAPIStatus.Initializing;

        // InitODKApi later reads logged_user_id from these parameters.
        while (!SocialNetwork.IsUrlParamsIsSet)
            yield return null;

        // The editor has no page JavaScript to call, so the API is marked unsupported.
        if (Application.isEditor)
        {
            Status = SocialAPIStatus.NotSupported;
        }
        else
        {
            TestODK();
            // Cleared by ODKTestOK or ODKTestFaild when the page answers; Start stays here until
            // one of them is called.
            while (_odkTest)
                yield return null;

            if (!_odkTestResult)
            {
                Status = SocialAPIStatus.NotSupported;
                yield break;
            }

            yield return StartCoroutine(InitODKApi());

            yield return null;
            Status = SocialAPIStatus.Initialized;
        }
    }

    private bool _odkTestResult;
    private bool _odkTest;
    /// <summary>
    /// The page script answers by calling back into the GameObject whose name is inserted, so that
    /// name must match this object.
    /// </summary>
    public void TestODK()
    {
        _odkTest = true;
        Application.ExternalEval(@"if (typeof FAPI != ""undefined"") 
{
   u.getUnity().SendMessage('" + name + @"','ODKTestOK',''); 
}
else
{
   u.getUnity().SendMessage('" + name + @"','ODKTestFaild',''); 
}
");
    }

    public void ODKTestOK()
    {
        Debug.Log("ODKTestOK");
        _odkTestResult = true;
        _odkTest = false;
    }

    public void ODKTestFaild()
    {
        Debug.Log("ODKTestFaild");
        _odkTestResult = false;
        _odkTest = false;
    }

    private bool _apiInitialized;
    /// <summary>
    /// Инициализация одноклассников
    /// </summary>
    private IEnumerator InitODKApi()
    {
        var startTime = Time.realtimeSinceStartup;
        // Defines API_callback to forward method, result and data as JSON to ODKApiCallback. It
        // then initializes FAPI with the page's request parameters, calling ODKApiInitialized on
        // success.
        JSHelper.Eval(
            @"
function API_callback(method, result, data) {
    u.getUnity().SendMessage('" + name + @"', 'ODKApiCallback', $.toJSON({method : method, result : result, data : data}));  
}

var rParams = FAPI.Util.getRequestParameters();
FAPI.init(rParams['api_server'], rParams['apiconnection'],
  function() {
    u.getUnity().SendMessage('" + name + @"', 'ODKApiInitialized', '');  
  },
  function(error) {
        alert(error);
      // TODO processError(error);
  });
", "InitODKApi");
        // Update also sends nothing until this flag is set, so the requests queued below wait for
        // it too.
        while (!_apiInitialized)
            yield return null;

        var userId = SocialNetwork.UrlParams["logged_user_id"];
        var user = GetUserById(userId);
        // The current user is also placed among the in-game friends.
        SocialNetwork.FriendsInGame[user.UserIdWidthPrefix] = user;
        CurrentUser = user;

        //parse friends
        var req = Api(new { method = "friends.get" }, r =>
        {
            // friends.get returns a plain array of uid strings; each friend is looked up, queueing
            // unknown ones for loading, and stored under its prefixed id.
            var uids = r.answer.GetArray("response");
            foreach (string uid in uids)
            {
                var friend = GetUserById(uid);
                SocialNetwork.Friends[friend.UserIdWidthPrefix] = friend;
            }
        });
        while (!req.isDone)
            yield return null;

        //parse friends in game
        var reqInGameFriends = Api(new { method = "friends.getAppUsers" }, r =>
        {
            // For this method the ids sit under response.uids rather than directly in response.
            var uids = r.answer.GetHashtable("response").GetArray("uids");
            foreach (string uid in uids)
            {
                var friend = GetUserById(uid);
                SocialNetwork.FriendsInGame[friend.UserIdWidthPrefix] = friend;
            }
        });
        while (!reqInGameFriends.isDone)
            yield return null;

        // This frame lets Update turn the collected user ids into users.getInfo requests. The loop
        // below then waits until every queued request has been sent, though not necessarily
        // answered.
        yield return null;

        while (_requestQueue.Count > 0)
            yield return null;

        var endTime = Time.realtimeSinceStartup;

        Debug.Log("ODK API initialization done:  totalTime: " + (endTime - startTime));
    }

    /// <summary>
    /// Receives the JSON built by API_callback. Only showPayment is handled: result "ok" goes to
    /// the success handler, and any other result to the failure handler.
    /// </summary>
    public void ODKApiCallback(string callbackDataJson)
    {

        Debug.Log("ODKApiCallback: " + callbackDataJson);
        var result = (Hashtable)JSON.JsonDecode(callbackDataJson);

        var method = result.GetString("method");
        var status = result.GetString("result"); // ok or error

        if (status == "ok")
        {
            switch (method)
            {
                case "showPayment":
                    ODKOnOrderSuccessCallback(result.GetString("data"));
                    break;

                default:
                    break;
            }
        }
        else
        {
            switch (method)
            {
                case "showPayment":
                    ODKOnOrderFailsCallback(result.GetString("data"));
                    break;

                default:
                    break;
            }

        }
    }
    
    /// <summary>
    /// Called from page JavaScript when FAPI.init succeeds; it unblocks InitODKApi and Update.
    /// </summary>
    public void ODKApiInitialized()
    {
        _apiInitialized = true;
        Debug.Log("ODK Api Initialized");

        try
        {
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Set by ShowPaymentsDialog and cleared by whichever outcome handler runs first, so one dialog
    /// reports at most once.
    /// </summary>
    private GoodsDBItemInfo _currentBuyParams;
    private Action<PaymentsDialogStatus> _statusCallback;

    public void ODKOnOrderSuccessCallback(string amount)
    {
        // An outcome with no pending purchase, such as a second report for the same dialog, is
        // logged and ignored.
        if (_currentBuyParams == null)
        {
            Debug.LogError("ODKAPI: _currentBuyParams == null");
            return;
        }

        if (_statusCallback != null) _statusCallback(PaymentsDialogStatus.Success);

        _currentBuyParams = null;
    }

    public void ODKOnOrderFailsCallback(string errorCode)
    {
        if (_currentBuyParams == null)
        {
            Debug.LogError("ODKAPI: _currentBuyParams == null");
            return;
        }

        if (_statusCallback != null) _statusCallback(PaymentsDialogStatus.Failed);

        _currentBuyParams = null;
    }

    /// <summary>
    /// ODKApiCallback never routes here; this handler runs only when called directly or by
    /// SendMessage.
    /// </summary>
    public void ODKOnOrderCancelCallback()
    {
        if (_currentBuyParams == null)
        {
            Debug.LogError("ODKbhetvAPI: _currentBuyParams == null");
            return;
        }

        if (_statusCallback != null) _statusCallback(PaymentsDialogStatus.Canceled);

        _currentBuyParams = null;
    }

    /// <summary>
    /// Remembers the item and callback, then builds the FAPI.UI.showPayment call from the item's
    /// name, description, code and price. A later showPayment report to ODKApiCallback resolves it.
    /// </summary>
    public override void ShowPaymentsDialog(GoodsDBItemInfo itemInfo, Action<PaymentsDialogStatus> statusCallback)
    {
        Debug.Log("ODK ShowPaymentsDialog");
        _currentBuyParams = itemInfo;
        _statusCallback = statusCallback;

        string command = "FAPI.UI.showPayment('" + itemInfo.name
                        + "', '" + itemInfo.description
                        + "', '" + itemInfo.odkItemInfo.code
                        + "', " + itemInfo.odkItemInfo.price
                        + ", null, null, 'ok', 'true');";
        Debug.Log(command);
        Application.ExternalEval(command);
    }

    /// <summary>
    /// Raw ids awaiting a users.getInfo batch; filled by GetUserById and drained by Update.
    /// </summary>
    public readonly List<string> usersToLoad = new List<string>();
    private readonly List<ODKApiRequest> _requestQueue = new List<ODKApiRequest>();
    /// <summary>
    /// Sent requests awaiting replies, keyed by id; added in Update and removed in ODKApiResult.
    /// </summary>
    private static readonly Dictionary<string, ODKApiRequest> _requests = new Dictionary<string, ODKApiRequest>();

    /// <summary>
    /// The method name comes from a "method" property of an anonymous object or a "method" key of a
    /// dictionary, e.g. new { method = "friends.get" } gives "friends.get". The returned request is
    /// marked done when ODKApiResult handles its reply.
    /// </summary>
    public ODKApiRequest Api(object parameters, Action<ODKApiRequest> callback)
    {
        var method = !(parameters is Dictionary<string, object>) ? parameters.GetType().GetProperty("method").GetValue(parameters, null) + "" : ((Dictionary<string, object>)parameters)["method"] + "";

        Debug.Log("Add ODK API Request to Queue: " + method);
        var request = new ODKApiRequest
        {
            id = Guid.NewGuid().ToString(),
            method = method,
            parameters = parameters,
            callback = callback
        };
        _requestQueue.Add(request);
        return request;
    }

    /// <summary>
    /// Handles replies shaped as {rId, response} or {rId, error}; a missing or unknown rId is
    /// ignored. Error replies also set isDone, so waiting coroutines resume. An exception from a
    /// callback is logged, and the entry is still removed.
    /// </summary>
    public void ODKApiResult(string json)
    {
        Debug.Log("result:\r\n" + json);
        var result = (Hashtable)JSON.JsonDecode(json);

        if (result.ContainsKey("rId"))
        {
            var id = result["rId"].ToString();

            ODKApiRequest request;
            if (_requests.TryGetValue(id, out request))
            {
                if (request != null)
                {
                    request.isDone = true;
                    request.answerJSON = json;
                    request.answer = result;
                    try
                    {
                        if (request.callback != null)
                            request.callback(request);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ODKApiResult: call callback faild\r\n" + ex);
                    }
                }

                _requests.Remove(id);
            }
        }
    }

    public ODKApiRequest LoadUsers(string[] uids)
    {
        return Api(new { method = "users.getInfo", uids = string.Join(",", uids), fields = UserFields }, ParseUserList);
    }


    public ODKApiRequest LoadUsers(string[] uids, Action<ODKApiRequest> callback)
    {
        return Api(new { method = "users.getInfo", uids = string.Join(",", uids), fields = UserFields }, callback);
    }

    /// <summary>
    /// Profile fields requested for every user batch.
    /// </summary>
    private const string UserFields = "uid,first_name,last_name,pic_1,pic_2";
    public void Update()
    {
        // Before FAPI init nothing is sent; ids and requests accumulate.
        if (!_apiInitialized) return;

        // Splits pending ids into batches of at most 100, e.g. 250 ids give batches of 100, 100
        // and 50, queued in one frame.
        while (usersToLoad.Count > 0)
        {
            string[] ids;
            if (usersToLoad.Count > 100)
            {
                ids = new string[100];
                usersToLoad.CopyTo(0, ids, 0, 100);
                usersToLoad.RemoveRange(0, 100);
            }
            else
            {
                ids = usersToLoad.ToArray();
                usersToLoad.Clear();
            }
            LoadUsers(ids, ParseUserList);
        }

        // Sends at most one request per frame and none sooner than TimeBetweenRequests after the
        // last, e.g. a call at 10.0 s allows the next at 10.35 s.
        if (_requestQueue.Count > 0)
        {
            var now = Time.realtimeSinceStartup;
            var time = _lastApiCall + TimeBetweenRequests;
            if (time <= now)
            {
                _lastApiCall = now;
                var request = _requestQueue[0];
                _requestQueue.RemoveAt(0);
                var parameters = request.parameters.ToJSON(true);

                // Registered before the script runs, so the reply finds it by id. Add throws on a
                // duplicate key, but each id is a new GUID.
                _requests.Add(request.id, request);

                // Calls FAPI.Client.call with the JSON parameters and returns the outcome, tagged
                // with this request's id, to ODKApiResult.
                var eval = @"
console.log('odk api call: " + request.method + @"');
FAPI.Client.call(" + parameters + @", function(status, data, error) { 

     if(status == 'ok'){
        u.getUnity().SendMessage('" + name + @"', 'ODKApiResult', $.toJSON({rId : """ + request.id + @""", response: data})); 
     } else {
        u.getUnity().SendMessage('" + name + @"', 'ODKApiResult', $.toJSON({rId : """ + request.id + @""", error: error})); 
     }
});";

                JSHelper.Eval(eval, "ODK API Request");
            }
        }
    }

    /// <summary>
    /// Replies without a response key, such as errors, are skipped. Each entry's fields are copied
    /// onto its user, which then raises a change; the entry matching logged_user_id becomes
    /// CurrentUser.
    /// </summary>
    private void ParseUserList(ODKApiRequest request)
    {
        var result = request.answer;
        if (!result.ContainsKey("response")) return;
        var id = SocialNetwork.UrlParams["logged_user_id"];
        foreach (Hashtable o in result.GetArray("response"))
        {
            var userId = o.GetString("uid");
            var user = GetUserById(userId);
            o.LoadInto(user);
            user.RiseChanged();
            if (user.UserId == id)
                CurrentUser = user;
        }
    }
}
