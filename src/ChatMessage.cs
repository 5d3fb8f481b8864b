/*
 * Wraps a Text so ChatBehaviour can read or set a message and store its age Index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessage : MonoBehaviour
{
    [HideInInspector]
    public int Index;

    public Text TextField;

    public string Message
    {
        get
        {
            return TextField.text;
        }

        set
        {
            TextField.text = value;
        }
    }
}
