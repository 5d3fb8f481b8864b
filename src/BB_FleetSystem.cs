/*
 * Switches between a no-fleet panel and a fleet panel, in JSON database mode only. On enable, a
 * profile with a fleet triggers a single fleet request through PhpVersionTest.I and
 * BB_RequestOperator. OnFleetCreated and OnFleetUpdate later refresh the data or fill the fleet
 * panel from Kostyl.fleets_from_json.
 */
using UnityEngine;

public class BB_FleetSystem : MonoBehaviour {

	public static BB_FleetSystem instance;

	public GameObject PanelNoFleet;
	public GameObject PanelFleet;

	public UILabel FleetName;
	public UILabel FleetPlayers;
	public UILabel FleetScore;
	public UILabel FleetLevel;
	public UILabel FleetSize;
	public bool fleetIsLoaded;

	void Start(){
		instance = this;
	}

	void OnEnable(){
		Debug.Log("ON ENABLE");
		if(GlobalSettings.DatabaseMode == DatabaseMode.JSON){
			if(Kostyl.profile_from_json.fleet != string.Empty){
				// fleetIsLoaded blocks repeat requests on later enables. This class never clears
				// it, so the fetch runs once per component lifetime.
				if(!fleetIsLoaded){
					Debug.Log("Load Fleets");
					PhpVersionTest.I.GetFleets();
					BB_RequestOperator.instance.StartOperator();
					fleetIsLoaded = true;
				}
			}
			else{
				// A profile with no fleet shows the creation panel and hides the fleet panel.
				PanelNoFleet.SetActive(true);
				PanelFleet.SetActive(false);
			}
		}
	}

	void Update(){
		
	}

	void CreateFleet(){
		PhpVersionTest.I.CreateFleet("Test");
		BB_RequestOperator.instance.StartOperator();
	}

	/// <summary>
	/// After a fleet is created, its data is fetched again.
	/// </summary>
	public void OnFleetCreated(){
		PhpVersionTest.I.GetFleets();
	}

	public void OnFleetUpdate(){
		LoadFleetPanel();
	}

	public void LoadFleetPanel(){
		PanelNoFleet.SetActive(false);
		PanelFleet.SetActive(true);
		FleetName.text = Kostyl.fleets_from_json.name;
	}
}
