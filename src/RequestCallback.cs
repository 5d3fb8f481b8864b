/// <summary>
/// Answer of one game-server request: the response text, the script name and the random id sent with it.
/// </summary>
public delegate void RequestCallback(string response, string request_name, int rnd);
