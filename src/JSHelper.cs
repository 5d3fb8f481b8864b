using UnityEngine;

public static class JSHelper
{
	/// <summary>
	/// Runs the script in the hosting page; an exception there is logged to the browser console under the given name.
	/// </summary>
	public static void Eval(string script, string name)
	{
		string label = (name ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		Application.ExternalEval("try {\n" + script + "\n} catch (e) { console.log('" + label + ": ' + e); }");
	}
}
