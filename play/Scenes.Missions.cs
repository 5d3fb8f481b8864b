using System.Linq;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// The tutorial level: a battle level with the mothership to land on, the way points ahead of it, the warships
		/// beyond them, the tutorial panels and the task list.
		/// </summary>
		static void Training()
		{
			Transform canvas;
			Level(out canvas);
			var go = new GameObject("Mission");
			go.SetActive(false);
			var mission = go.AddComponent<MissionTraining>();
			mission._skat = Mothership(new Vector3(-100f, 280f, -380f));
			mission._skatLandingPoint = mission._skat.LandingWay.Last();
			mission._way1 = Way("NavPoint", new Vector3(-100f, 290f, -100f), new Vector3(-100f, 290f, 150f));
			mission._returnWay = Way("ReturnPoint", mission._skat.LandingWay[0].position);
			for (int i = 0; i < 2; i++)
				mission._trainingWarship.Add(Target("Warship" + i, new Vector3(-100f, 290f, 600f + i * 60f)));
			mission._tutrorial = Ui.Node("Tutorial", canvas, false).AddComponent<UiTurotial>();
			mission._tutrorial._tutorialPanel = new[] { "TutorialTakeOff", "TutorialNavPoints", "TutorialWarships" }
				.Select(term => (RectTransform)Ui.Label(term, mission._tutrorial.transform, term).transform).ToList();
			mission._tutrorial._tutorialPanel.ForEach(panel => panel.gameObject.SetActive(false));
			mission._uiTaskList = TaskList(canvas);
			go.SetActive(true);
		}

		/// <summary>Way points to fly through in order, each with its HUD marker.</summary>
		static NavigationPointWay Way(string name, params Vector3[] points)
		{
			var way = new NavigationPointWay { _navigationPoints = points.Select((position, i) =>
			{
				var point = new GameObject(name + i);
				point.transform.position = position;
				var mark = point.AddComponent<Targetable>();
				mark._targetibleType = TargetibleType.BONUS;
				mark._hudInfo.m_Target = point.transform;
				mark._hudInfo.m_Text = "NAV";
				return point.AddComponent<NavigationPoint>();
			}).ToList() };
			return way;
		}

		/// <summary>The HUD's task list with its row prefab; shown by the mission.</summary>
		static UiPlayerTaskList TaskList(Transform canvas)
		{
			var list = Ui.Node("TaskList", canvas, false).AddComponent<UiPlayerTaskList>();
			list._rootOfTasks = (RectTransform)list.transform;
			list._ItemRectTransform = (RectTransform)Ui.Node("Tasks", list.transform).transform;
			list._taskItam = Ui.Node("Task", list.transform, false).AddComponent<UiTaskItem>();
			list._taskItam._missionTaskText = Ui.Label("Text", list._taskItam.transform, null);
			list._taskItam._missionTaskIcon = Ui.Node("Icon", list._taskItam.transform).AddComponent<UnityEngine.UI.Image>();
			return list;
		}
	}
}
