/*
 * Shows one room in a find-games list. Assigning Reference copies the room's name and player
 * counts into the row. It also reads the room's custom properties for level, match type,
 * tournament flag and password hash, and looks the level up through the scene's LevelSystem.
 * TryJoin passes the row to the scene's MainMenuUiFindGames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;
using System;

public class FindGamesServerItem : MonoBehaviour 
{
	public Text Name;
	public Text Map;
	public Text MatchType;
	public Text CountOfPlayers;
	public Image MapImage;
	public Image Password;
	private RoomInfo reference;

	public RoomInfo Reference
	{
		get { return this.reference; }
		set 
		{ 
			this.reference = value;
			// A null room stores null but leaves the previously shown texts and images unchanged.
			if (this.reference == null) return;
			LevelSystem levelSystem = FindObjectOfType<LevelSystem>();
			Hashtable customProperties = this.reference.customProperties;
			bool isTournament = customProperties.ContainsKey("tournament") && (bool)customProperties["tournament"];
			var levelName = "Unknown";
			if (customProperties.ContainsKey("level"))
				levelName = customProperties["level"].ToString();

			// When the room has no level key, the lookup uses the name Unknown.
			Level level = levelSystem.GetLevelByName(levelName);

			if (this.Name != null)
			{
				this.Name.text = this.reference.name;
			}
			if (this.Map != null)
			{
				if (!String.IsNullOrEmpty(levelName))
				{
					this.Map.text = level.LocalizedName;
				}
				else
					this.Map.text = levelName;
			}
			if (this.MatchType != null)
			{
				int val = 0;
				if (customProperties.ContainsKey("prop"))
					val = (int)customProperties["prop"];
				// The stored int is cast to RoundType, and the enum member's name is used as the
				// localization term. A missing key uses value 0.
				this.MatchType.text = ScriptLocalization.Get(((RoundType)val).ToString());

				// Tournament rooms replace the match type with a red TOURNAMENT label.
				if (isTournament)
				{
					MatchType.text = ScriptLocalization.Get("TOURNAMENT");
					MatchType.color = Color.red;
				}
			}
			if (this.CountOfPlayers != null)
			{
				// For example, 3 players in an 8-slot room reads 3/8.
				this.CountOfPlayers.text = this.reference.playerCount + "/" + this.reference.maxPlayers;
			}

			this.MapImage.sprite = level._serverImage;

			// The lock icon only changes when the room has a "passwordHash" key; it shows only for a
			// non-empty password.
			if (customProperties.ContainsKey("passwordHash"))
			{
				bool hasPassword = customProperties.ContainsKey("passwordHash")
							 && !string.IsNullOrEmpty(customProperties["passwordHash"].ToString());
				if (this.Password != null)
				{
					this.Password.gameObject.SetActive(hasPassword);
				}
			}
		}
	}

	public void TryJoin()
	{
		MainMenuUiFindGames finder = FindObjectOfType<MainMenuUiFindGames>();
		// Does nothing when the scene has no MainMenuUiFindGames.
		if (finder != null) finder.OnTryEnter(this);
	}
}
