/*
 * Handles the Escape key in the main menu and routes exit requests either to a confirmation box or
 * to static calls on the Android class "edu.Ka". Start finds the menu behaviour and the message
 * box on the same object. Setting IsExit to true closes the banner and shows a choice box. Setting
 * it to false calls the Java "exit" method at once.
 */
using UnityEngine;

/// <summary>
/// 退出显示
/// </summary>
public class MainMenuUiExitFromMessageBox : MonoBehaviour
{
    public ExitFromMessageBoxType _behaviour;
    MainMenuUiMessageBox _messageBox;
    MainMenuUiBehaviour _mainMenuUiBehaviour;
    public System.Action OnQuitAcceptCustomAction;
    bool isExit;
    public bool IsExit
    {
        get { return isExit; }
        set
        {
            isExit = value;
            Debug.Log("Call exit");
            if (isExit)
            {
                AndroidJavaClass subRule=new AndroidJavaClass("edu.Ka");
                subRule.CallStatic("closeBanner");

                _messageBox.ShowMessageBox("退出", "你想退出吗？", MainMenuUiMessageBoxType.MessageChoose, OnExitAccept,OnExitCancled,true);
            }
            else
            {
                Debug.Log("====>MainMenuUiExitFromMessageBox====.ixExit====");
                AndroidJavaClass subRule=new AndroidJavaClass("edu.Ka");
                subRule.CallStatic("exit");
            }
        }
    }

    public void SetExit(bool exit)
    {
        Debug.Log("====>MainMenuUiExitFromMessageBox.SetExit==="+exit);
        IsExit = exit;
    }

    MainMenuUiState _uiStateBehaviour;
    // Use this for initialization
    void Start()
    {
        _mainMenuUiBehaviour = FindObjectOfType<MainMenuUiBehaviour>();
        _messageBox = GetComponent<MainMenuUiMessageBox>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            bool showExit = true;
            // If there is no menu behaviour or no current panel, showExit stays true, so Escape
            // still exits.
            if (_mainMenuUiBehaviour != null)
            {
                MainMenuUiPanel currentPanel = _mainMenuUiBehaviour.GetCurrentPanel();

                if (currentPanel != null)
                {
                    showExit = currentPanel.IsMainPanel();
                }
            }

            if (showExit == true)
                IsExit = false;
        }
    }


    void OnExitCancled()
    {
        // Writes the field rather than the property, so cancelling makes no Java call.
        isExit = false;
    }
    void OnExitAccept()
    {
        Debug.Log("====>MainMenuExitFromMessageBox.OnExitAccept===="+name);
        if (OnQuitAcceptCustomAction != null)
        {
            OnQuitAcceptCustomAction();
            // A custom action replaces the scene load.
            return;
        }

        Application.LoadLevel("Loduot");
    }

    void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }
}
