using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    public bool LockCursor = true;        // Get / set the state of the Cursor lock

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so toggling the field at runtime takes effect.
        Screen.lockCursor = LockCursor;
    }
}
