/*
 * Keeps a scrolling kill feed. AddKillerToBoard spawns a row under the grid, fills it through
 * UIKillMessage and records it in KillerList so that ClearBoard can destroy every row.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIKillBox : MonoBehaviour {


    public GameObject UIKillerPrefab;
    public UIGrid UIKillerGrid;

    public UIScrollBar UIScrollBar;

    public List<GameObject> KillerList;

    public static UIKillBox instance;

	// Use this for initialization
	void Start ()
    {
	    // The static instance is assigned here in Start.
	    instance= this;	
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	    // Holds the feed at the bottom so the latest kill shows.
	    UIScrollBar.scrollValue = 1.0f;
	}



    public void AddKillerToBoard(string name, string target, string weapon)
    {
        // Without a grid the kill is dropped silently.
        if (UIKillerGrid != null)
        {

            GameObject killerTiled = Instantiate(UIKillerPrefab, Vector3.zero, Quaternion.identity) as GameObject;

            killerTiled.transform.parent = UIKillerGrid.gameObject.transform;
            killerTiled.transform.localPosition = new Vector3(0, 0, 0);
            killerTiled.transform.localScale = new Vector3(1, 1, 1);

            UIKillMessage kM = killerTiled.GetComponent<UIKillMessage>();
            kM.SetKillMessage(name, target , weapon);

            KillerList.Add(killerTiled);

            UIKillerGrid.repositionNow = true;
        }
    }

    public void ClearBoard()
    {
        if (KillerList.Count > 0)
        {
            foreach (GameObject go in KillerList)
            {
                Destroy(go);
            }

            KillerList.Clear();

        }

    }
}
