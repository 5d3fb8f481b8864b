// Stand-in for the bl_HUD asset's bl_HudManager: keeps the HUD markers created by the game and, each
// frame, works out for each one its distance to the local player, its screen position and whether it
// is shown. Markers whose target is destroyed are dropped. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace bl_Common
{
	public class bl_HudManager : MonoBehaviour
	{
		public static bl_HudManager instance;

		public Transform LocalPlayer;

		public List<bl_HudInfo> Huds = new List<bl_HudInfo>();

		void Awake()
		{
			instance = this;
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		public void CreateHud(bl_HudInfo info)
		{
			if (info == null || Huds.Contains(info))
			{
				return;
			}
			Huds.Add(info);
		}

		void LateUpdate()
		{
			// A target that was set and has since been destroyed compares equal to null.
			Huds.RemoveAll(h => !ReferenceEquals(h.m_Target, null) && h.m_Target == null);

			Camera cam = Camera.main;
			foreach (bl_HudInfo hud in Huds)
			{
				if (hud.m_Target == null)
				{
					hud.Visible = false;
					continue;
				}

				Vector3 position = hud.m_Target.position;
				hud.Distance = LocalPlayer != null ? Vector3.Distance(LocalPlayer.position, position) : 0f;

				if (cam != null)
				{
					hud.ScreenPosition = cam.WorldToScreenPoint(position);
					hud.OnScreen = hud.ScreenPosition.z > 0f
						&& hud.ScreenPosition.x >= 0f && hud.ScreenPosition.x <= Screen.width
						&& hud.ScreenPosition.y >= 0f && hud.ScreenPosition.y <= Screen.height;
				}
				else
				{
					hud.OnScreen = false;
				}

				hud.Visible = !hud.Hide && (hud.OnScreen || hud.Arrow.ShowArrow);
			}
		}
	}
}
