/*
 * Holds one request's id, path and parameters, with a done flag, the raw JSON answer, its parsed
 * Hashtable form and an optional callback.
 */
using System;
using System.Collections;

public class FBJSApiRequest
{
    public string id;
    public string path;
    public object parameters;
    public Action<FBJSApiRequest> callback = null;
    public bool isDone = false;
    public string answerJSON;
    public Hashtable answer;
}
