/*
 * Draws a screen mark that changes with distance. DrawUIMark picks the first MarkLod whose
 * inclusive range holds the distance, sets the Hud colour with an optional distance-based alpha,
 * draws the texture and, if asked, a name label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class UIMark 
{
	public string 	Name;

	[System.Serializable]
	public class MarkLod
	{
		public Texture MarkTexture = null;
		public int DistanceMin = 0;
		public int DistanceMax = 0;
		public bool DrawName = false;

		public bool AlphaDistance = false;
		public float AlphaError = 0.25f;
	}

	public List<MarkLod> MarkList = null;

	public void DrawUIMark(int x, int y, Vector3 color, int distance, string name="")
	{
		if(MarkList.Count()==0) return;
		foreach(var cmp in MarkList)
		{
			if(distance >= cmp.DistanceMin && distance <= cmp.DistanceMax)
			{
				float a = 1;
				if(cmp.AlphaDistance)
				{
					if(cmp.DistanceMax>0)
					{
						// For example, distance 90 with DistanceMax 100 gives 0.9, which is above
						// 0.75 and so becomes 1, while distance 20 gives 0.2, which is below 0.25
						// and so becomes 0.
						float aa = ((float)distance / (float)cmp.DistanceMax);
						if(aa<cmp.AlphaError) aa = 0;
						if(aa>(1)-cmp.AlphaError) aa = 1;
						a = aa;
					}
				}
				Hud.instance.SetColor(color.x, color.y, color.z, a);
                if (cmp.MarkTexture != null)
                {
                    BB_GUI.instance.DrawElement(cmp.MarkTexture, x, y);
                }
                else
                {
                    Debug.LogError("No GUI Image");
                }
				if(cmp.DrawName == true)
				{
                    // Shifts the label left by 3.45 pixels per character of the name and places it
                    // 18 pixels below the mark.
                    GUI.Label(new Rect(x - (name.Count() * 3.45f), y + 18, 200, 20), name);
				}
				// Only the first matching level is drawn, even if later ranges overlap it.
				break;
			}
		}
	}
}
