/*
 * After timeToChange seconds, starts one asynchronous scene load. On a Normal build, if the
 * TrainingCompleted key is not yet stored, it loads the training scene; otherwise it loads
 * newScene.
 */
using System;
using UnityEngine;

public class Preloader : MonoBehaviour
{
	public string newScene;
	public string trainingScene;
	private float dt;
	private bool sceneLoaded = false;

	public float timeToChange = 5.0f;
	public bool alwaysLoadTraining;
	private bool _trainingWasCompleted;

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		dt += Time.deltaTime;
		
		if (dt > timeToChange && !sceneLoaded)
		{
			// Setting this before loading keeps later frames from starting a second load.
			sceneLoaded = true;
			
			_trainingWasCompleted = PlayerPrefs.HasKey("TrainingCompleted");
			if (!_trainingWasCompleted && TournamentBuildType.Type == TournamentBuildTypeEnum.Normal)
			{
				// Setting the key before loading means the training scene is chosen only on the
				// first launch.
				PlayerPrefs.SetInt("TrainingCompleted", 1);
				Application.LoadLevelAsync(trainingScene);
			}
			else
			{
				Application.LoadLevelAsync(newScene);
			}
		}
	}
}
