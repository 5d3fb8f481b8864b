// Stand-in for the bl_HUD asset's bl_HudInfo: the settings of one HUD marker (target, text, colour,
// distance and arrow display) and what bl_HudManager last worked out for it. Kept as data; the host
// renders nothing.
using UnityEngine;

namespace bl_Common
{
	[System.Serializable]
	public class bl_HudInfo
	{
		[System.Serializable]
		public class ArrowInfo
		{
			public bool ShowArrow = true;
		}

		public Transform m_Target;
		public string m_Text = "";
		public Color m_Color = Color.white;
		public float m_MaxSize = 50f;
		public bool ShowDistance = true;
		public bool ShowDynamically = true;
		public bool Hide;
		public ArrowInfo Arrow = new ArrowInfo();

		/// <summary>Distance from the manager's LocalPlayer, in metres.</summary>
		[System.NonSerialized] public float Distance;
		/// <summary>Screen position of the target (z is the depth, negative behind the camera).</summary>
		[System.NonSerialized] public Vector3 ScreenPosition;
		[System.NonSerialized] public bool OnScreen;
		/// <summary>Drawn this frame: not hidden, and on screen or pointed at by its arrow.</summary>
		[System.NonSerialized] public bool Visible;
	}
}
