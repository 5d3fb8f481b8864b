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
