/*
 * Controls a dialog object: Escape, Cancel and Hide deactivate it, and the static Show reactivates
 * it at its parent's origin. OK calls a static Java "exit" method through the Android bridge, and
 * ShowAds plays an ad and grants one skill point.
 */
using UnityEngine;
using UnityEngine.UI;


namespace BE{
	public class UISkillPointsGet : MonoBehaviour
	{
		/// <summary>
		/// Set in Start, so the static Show works only after an instance has started, and the last
		/// one started wins.
		/// </summary>
		static UISkillPointsGet instance;
		public Image  	Dialog;



		void Start()
		{
			instance = this;
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Hide();
			}
		}

		public void OnButtonOk()
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("edu.Ka");
			UnityPlayer.CallStatic("exit");
		}

		public void OnButtonCancel()
		{
			gameObject.SetActive(false);
		}

		public void Hide()
		{
			
			gameObject.SetActive(false);
		}
		
		public void _Show()
		{
			gameObject.transform.localPosition = Vector3.zero;
			
			gameObject.SetActive(true);
		}

		public static void Show()
		{
			instance._Show();
		}
		
		public void ShowAds()
		{
			AdsBehaviour adsBehaviour = GameObject.FindObjectOfType<AdsBehaviour>();
			
			if(adsBehaviour != null){
				// The point is granted right after ShowAds is called when a campaign reports
				// ready; otherwise there is no point and only an error log.
				if(adsBehaviour.AnyCampingIsReady()){
					adsBehaviour.ShowAds(false, false);
					
					//allow get refard
					SkillSystemPointsCollector skillSystemPointsCollector = GameObject.FindObjectOfType<SkillSystemPointsCollector>();
					if(skillSystemPointsCollector != null){
						skillSystemPointsCollector.SkillPoints++;
					}
					
				}else{	
					Debug.LogError("Not ready campings..");
				}
				
				
			}else{
				Debug.LogError("No ads");
			}
		}
		
		
	}
}
