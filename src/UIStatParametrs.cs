/*
 * Shows one stat row for the upgrade screen: a name label, plus one value label per level, written
 * by index.
 */
using UnityEngine;

public class UIStatParametrs : MonoBehaviour 
{
	public UILabel StatName;
	public UILabel[] StatParametsLabel;
	public int CurParametr = 0;

    void Start()
    {
    }

    void Update()
    {
    }


    public void SetStatName(string name)
    {
        StatName.text = name;

    }

    public void SetStatParamets(int i, float value)
    {

        StatParametsLabel[i].text = value.ToString();

    }

}
