/*
 * Lists the selectable nations and pairs each one with an icon sprite for display.
 */
using UnityEngine;

public enum NationType
{
	AMERICAN, 
	JAPAN, 
	CHINESE,
	ARMENIAN,
	GEORGIAN,
	KAZCHSTAN,
	RUSSIAN,
	TURKEY,
	AZERBAIJAN,
    UKRAINE
}

[System.Serializable]
public class Nation
{
	public NationType NationType;
	public Sprite NationIco;
}
