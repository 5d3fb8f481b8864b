/*
 * Names each chat message object by a shared, per-instance incrementing counter.
 */
using UnityEngine;

public class UIChatMessage : MonoBehaviour
{
    public UILabel ChatMessage;
    public static int cnt;

    void Start()
    {
        this.name = cnt.ToString();
        cnt++;
    }

    void Update()
    {

    }
}
