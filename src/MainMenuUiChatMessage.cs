using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the lobby chat.
/// </summary>
public class MainMenuUiChatMessage : MonoBehaviour
{
    public Text _messageText;

    public void SetMessage(string message)
    {
        _messageText.text = message;
    }
}
