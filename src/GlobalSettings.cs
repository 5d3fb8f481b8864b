/*
 * Static holders for the global mode and the database mode, which starts as Editor.
 */
using UnityEngine;

public class GlobalSettings
{
	public static GlobalMode Mode;

	public static DatabaseMode DatabaseMode = DatabaseMode.Editor;
}
