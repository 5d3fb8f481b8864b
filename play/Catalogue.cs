using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	/// <summary>The game's prefabs and resources that the scenes and Resources.Load reach: a small catalogue.</summary>
	public static class Catalogue
	{
		public static void Register()
		{
			Skill<SkillTowerExpirienceGenerator>("Experience", 1);
			Skill<SkillBase>("Armor", 2);
			Skill<SkillBase>("Gunnery", 3);
			for (int i = 0; i < RankNames.Length; i++)
				Resources.Add("RankIco/Rank" + i, new Sprite { name = "Rank" + i });
		}

		static readonly string[] RankNames =
		{
			"Recruit", "Cadet", "Pilot", "Pilot first class", "Sergeant", "Staff sergeant", "Master sergeant", "Warrant officer",
			"Ensign", "Second lieutenant", "Lieutenant", "Senior lieutenant", "Captain", "Major", "Lieutenant colonel", "Colonel",
			"Brigadier", "Major general", "Lieutenant general", "General", "Marshal",
		};

		/// <summary>BB_PlayerInfo's ranks: the kills each needs, rising.</summary>
		public static List<BB_Rank> Ranks()
		{
			var ranks = new List<BB_Rank>();
			for (int i = 0; i < RankNames.Length; i++)
				ranks.Add(new BB_Rank { rank = i, rank_desc = RankNames[i], rank_expiriences = i * i * 10 });
			return ranks;
		}

		static void Skill<T>(string id, int cost) where T : SkillBase
		{
			var skill = Engine.Prefab("Skill" + id).AddComponent<T>();
			skill._id = id;
			skill._cost = cost;
			skill._icon = new Sprite { name = id };
			skill._nameTerm = "Skill/" + id;
			skill._descriptionTerm = "Skill/" + id + "/Description";
			Resources.Add(SkillSystem.SKILL_PATH + id, skill.gameObject);
		}
	}
}
