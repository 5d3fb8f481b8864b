using System;
using UnityEngine;

/// <summary>
/// One playable map: the scene to load, the kinds of game it serves and its pictures for the menus.
/// </summary>
[Serializable]
public class Level
{
	public string			_levelName;
	public string			_nameTerm;
	public GameTypeMode[]	_gameModes		= new GameTypeMode[0];
	public Sprite			_mapSplash;
	public Sprite			_serverImage;

	/// <summary>
	/// The translation of _nameTerm (or of the scene name when no term is set); the scene name when there is
	/// no translation.
	/// </summary>
	public string LocalizedName
	{
		get
		{
			string term = string.IsNullOrEmpty(_nameTerm) ? _levelName : _nameTerm;
			string text = I2.Loc.ScriptLocalization.Get(term);
			return string.IsNullOrEmpty(text) ? _levelName : text;
		}
	}
}
