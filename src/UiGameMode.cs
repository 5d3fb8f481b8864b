/*
 * Drives the survival HUD: on start it finds the scene's game mode and shows the survival panel
 * only for survival mode. Countdown ticks write the seconds left into the wave text. A wave start
 * shows a message, plays an optional typewriter effect and sound, then hides the text after three
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiGameMode : MonoBehaviour
{
    GameModeBase	_gameMode							= null;

    [Header("Survival")]
    public RectTransform	SurvivalRoot;
    public Text				SurivalWaveText;
	public AudioClip 		_WaveStartedClip = null;//波次开始
	RoundType				_roundType			= RoundType.BB_DEATHMATCH;
    void Start()
    {
        _gameMode	= FindObjectOfType<GameModeBase>();
        if(_gameMode == null)		return;

        // Exact type comparison, so a subclass of GameModeSurvival would not enable the panel.
        if ( _gameMode.GetType() == typeof(GameModeSurvival) )
        {
            SurvivalRoot.gameObject.SetActive(true);
            _roundType	= RoundType.BB_SURVIVAL;
        }
    }

    #region game start
    public void OnGameStartTick( int tick , int timeMax )
    {
        // Shows remaining seconds, e.g. tick 7 of timeMax 10 displays 3.
        SurivalWaveText.text = "下波攻击即将开始<color=white>" + (timeMax-tick) + "</color>";
        SurivalWaveText.gameObject.SetActive( true );
    }
    #endregion
    public void OnWaveStarted(int wave)
    {
        // Runs as a coroutine so the three-second wait does not block the caller.
        StartCoroutine( OnWaveStartedRoute(wave) );
    }
    IEnumerator OnWaveStartedRoute(int wave)
    {
        //text
        SurivalWaveText.text = "第" + wave + "波攻击已开始!";
        SurivalWaveText.gameObject.SetActive( true );
        UiTypewriteEffect effect = SurivalWaveText.GetComponent<UiTypewriteEffect>();
        if(effect != null)	effect.StartEffect();

		if (_WaveStartedClip!=null&&BB_AudioSys.instance!=null)
		{
			BB_AudioSys.instance.Play( _WaveStartedClip, Camera.main.transform , 1.0f , 1.0f ,true , false);
		}

        //wait
        yield return new WaitForSeconds( 3.0f );

        SurivalWaveText.gameObject.SetActive( false );
    }
}
