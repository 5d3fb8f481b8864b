using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tabs of a tab panel, in their toggles' order.
/// </summary>
public class CustomTabs : MonoBehaviour {

	public List<CustomTab> _customTabs;
}
