/*
 * Sets up the end-of-mission screen once, on Awake. It picks the status text from _winStatus and
 * plays the win sound through BB_AudioSys for a win. It shows the fuel marker when the player's
 * fuel is depleted. Finally it localizes the chosen text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiWinStatus : MonoBehaviour
{
    public MissionStatus _winStatus;
    public Text _missioNStatusText;
 
    public AudioClip _winSound;
    public AudioClip _loseSound;

    public RectTransform _FuelRectTransform;
    void Awake()
    {
        string statusText = "Mission Completed";
        AudioClip sound = _winSound;

        // Any status other than WIN or FAILED keeps the "Mission Completed" text.
        switch(_winStatus)
        {
            case MissionStatus.WIN:
                {
                    if (sound != null && BB_AudioSys.instance != null)
                    {
                        BB_AudioSys.instance.Play(sound, Camera.main.transform, 1f, 1f);
                    }
                }
                break;
            case MissionStatus.FAILED:
                {
                    statusText = "Mission Failed";
                    sound = _loseSound;
                }
                break;
        }

        // The fuel marker is changed only when a global player and its fuel component both exist;
        // otherwise it keeps the state set in the editor.
        Player player = GameMode.instance.GlobalPlayer;
        if (player != null)
        {
            AircraftFuelBehaviour fuel = player.Vehicle._ship.Fuel;
            if (fuel != null)
            {
                _FuelRectTransform.gameObject.SetActive(fuel.IsFuelDepleted());
            }
        }

        _missioNStatusText.text = I2.Loc.ScriptLocalization.Get(statusText);
    }

    void Update()
    {
    }
}
