// Stand-in for the [RPC] attribute (the engine's legacy-networking attribute) that PUN classic looks for on the
// methods it calls through PhotonView.RPC.
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class RPC : Attribute { }
