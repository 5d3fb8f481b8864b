/*
 * Holds one queued platform API call, its callback, completion flag and parsed reply.
 */
using System;
using System.Collections;
using UnityEngine;

public class ODKApiRequest
{
    public string id;
    public string method;
    public object parameters;
    public Action<ODKApiRequest> callback;
    public bool isDone;
    public string answerJSON;
    public Hashtable answer;
}
