/*
 * Runs the main-menu chat panel. Start hooks the window's handlers into the scene's ChatTest.
 * Incoming lines then pass through OnReciveMessage, which tags them as the player's own or as
 * addressed to the player. OnMessage clones a template row into the scroll view. A new-message
 * highlight lights while the panel is hidden, and the ShowMenu setter clears it. Outgoing text is
 * trimmed, replaced if Censure matches it, and sent with a coloured header that the receive side
 * recognises.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using I2.Loc;

public class MainMenuUIChatWindow : MonoBehaviour
{
    private ChatTest _chatBehaviour;
    private PlayerName _playerName;
    /// <summary>
    /// Animation
    /// </summary>
    public Animator _animator;

    public RectTransform _scrollView;                 //scroll view from children
    public MainMenuUiChatMessage _messageReference;    //reference UI for Menu_Item -- so I can instantiate a blueprint

    public Image ArrowImage;
    public InputField _InputField;
    public Button _sendButtpn;
    public Scrollbar _scrollBar;
    public AudioClip _messageAudio;

    public Image _newMessageHighlight;

    bool _showMenu;

    /// <summary>
    /// Every set, opening or closing, hides the new-message highlight. A scale of -1 on x mirrors
    /// the arrow when the panel is closed.
    /// </summary>
    public bool ShowMenu { 
        get
        {
            return _showMenu;
        }
        set
        {
            _showMenu = value;
            if (ArrowImage != null)
            {
                ArrowImage.rectTransform.localScale = new Vector3(_showMenu ? 1 : -1, 1, 1);
            }
            _animator.SetBool("Show", _showMenu);
            if (_newMessageHighlight != null)
            {
                _newMessageHighlight.gameObject.SetActive(false);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        _chatBehaviour = FindObjectOfType<ChatTest>();
        // Plain assignment replaces any handlers ChatTest already held.
        _chatBehaviour.OnReciveMessage = OnReciveMessage;
        _chatBehaviour.OnJoinedRoom = OnJoined;
        _playerName = FindObjectOfType<PlayerName>();
        // _playerName must be found before this call, because OnReciveMessage reads its Name.
        OnReciveMessage(ScriptLocalization.Get("Try joining to chat channel..."), false);
    }

    public void OnJoined(string channel)
    {
        OnReciveMessage(ScriptLocalization.Get("You joined to") + " <color=green>" + channel + "</color> " + ScriptLocalization.Get("channel"), false);
    }

    public void OnSendChat()
    {
        string message = _InputField.text.Trim();
        // Whitespace-only input is trimmed to empty and nothing is sent.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        // A matching message is replaced wholesale by the red marker, not filtered word by word.
        if (Censure.IsMatches(message))
        {
            message = "<color=red>* 审查 *</color>";
        }

        // The opening orange tag, the name and the closing tag come first, so OnReciveMessage can
        // recognise the player's own echoed messages.
        _chatBehaviour.SendMessage("<color=orange>" + _playerName.Name + "</color> <color=grey>[" + System.DateTime.Now.ToShortTimeString() + "] " + ScriptLocalization.Get("say") + "</color>: " + message);
        ClerInputField();
    }

    void OnReciveMessage(string msg, bool highlight = true)
    {
        int nickLength = _playerName.Name.Length;
        // Only the opening tag, the name's length and the closing tag are compared for the sender.
        // For example, the name "Ace" gives 14 + 3 + 8 = 25 characters. Min keeps Substring in
        // range for short messages.
        string nick = msg.Substring(0, Mathf.Min(msg.Length, "<color=orange>".Length + nickLength + "</color>".Length));
        bool meSender = nick.ToLower() == ("<color=orange>" + _playerName.Name + "</color>").ToLower();
        // The player's own messages are never marked as addressed to them. Any other line
        // containing the name in any case is marked, including a line from another sender whose
        // name contains it.
        bool forMe = meSender ? false : msg.ToLower().Contains(_playerName.Name.ToLower());
        var prefix = !meSender ? string.Empty : "<color=grey>(" + ScriptLocalization.Get("You") + ")</color> ";
        // meSender and forMe exclude each other, so the prefix is empty, the grey "You" tag or
        // this red tag.
        if (forMe)
        {
            prefix = "<color=red>[" + ScriptLocalization.Get("message for you") + "]</color> ";
        }

        OnMessage(prefix + msg, highlight);
        StartCoroutine(UpdateScroll());
        // The sound plays only while the panel is shown, and the highlight only while it is
        // hidden.
        if (ShowMenu && _messageAudio != null)
        {
            BB_AudioSys.instance.Play(_messageAudio, Camera.main.transform, 1, 1, true);
        }
    }

    IEnumerator UpdateScroll()
    {
        // The 0.1 s wait lets the new row join the layout before the scrollbar is moved to the end
        // at value 0.
        yield return new WaitForSeconds(0.1f);
        _scrollBar.value = 0f;
    }

    void OnMessage(string msg, bool highlight = true)
    {
        GameObject go = Instantiate(_messageReference.gameObject, _scrollView.transform.position, _scrollView.transform.rotation) as GameObject;
        // Passing false keeps the template's local layout values instead of its world position.
        go.transform.SetParent(_scrollView, false);
        // Activating the clone lets the template itself stay inactive.
        go.gameObject.SetActive(true);
        MainMenuUiChatMessage chatMessage = go.GetComponent<MainMenuUiChatMessage>();
        if (chatMessage != null)
        {
            chatMessage.SetMessage(msg);
        }

        if (_newMessageHighlight != null &&  highlight && !ShowMenu)
        {
            _newMessageHighlight.gameObject.SetActive(true);
        }
    }

    void ClerInputField()
    {
        _InputField.text = string.Empty;
    }

    public void ToogleMenu()
    {
        var mainMenuState = FindObjectOfType<MainMenuUiState>();
        // Despite the name, this always switches the menu to the Settings state rather than
        // toggling.
        mainMenuState.ChangeState(MainMenuUiState.UserInterfaceState.Settings);
    }

    public void OnEnable()
    {
        Debug.Log("+++ MainMenuUIChatWindow.OnEnable()");
    }
}
