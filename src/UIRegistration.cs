/*
 * Checks a typed player name and registers it through PhpVersionTest.I. Update trims the input
 * every frame and shows the bad-character hint while the player types. Registration hides all
 * hints and runs every check again. If the name passes, it stores the name, asks the backend
 * whether the name exists and starts CheckInBase. CheckInBase waits for the answer. StateWindow
 * switches between the registration and loading windows, and the four Fail objects are the error
 * hints.
 */
using UnityEngine;
using System.Collections;

public class UIRegistration : MonoBehaviour 
{
	public GameObject RegWin;
	public GameObject LoadingWin;
    public UIInput Input;
		public GameObject FailLen;
		public GameObject FailWords;
		public GameObject FailNoName;
		public GameObject FailIdenty;

    public string Name;

    string startText = "[Your Name]";

    /// <summary>
    /// Any character in this string rejects a name. The space is included, so a space inside the
    /// name fails, because Trim removes only leading and trailing spaces.
    /// </summary>
    string systemSymbols = "!@#$%^&*()~_+/';,[]?<>{}|~ ";

    /// <summary>
    /// Minimum accepted name length: with 2, "A" shows FailLen while "Al" passes.
    /// </summary>
    public int nMax = 2;

    void Start() 
    {

		StateWindow (true, false);

    }



    void Update()
	{
		if (Input.text.Length > 0) {
			Input.text = Input.text.Trim ();

			if (Input.text == string.Empty) {

				Input.selected = false;

			}

			if (!CheckName (Input.text)) {
					FailLen.SetActive (false);
					FailIdenty.SetActive (false);
					FailNoName.SetActive (false);
					FailWords.SetActive (true);
					return;
			}
			     else {
					FailWords.SetActive (false);
				}
					




		}

	}

    public void Registration()
    {

		Name = "";
		StateWindow (true, false);
			FailWords.SetActive (false);
			FailIdenty.SetActive (false);
			FailNoName.SetActive (false);
			FailLen.SetActive (false);
     


			Debug.Log ("registraction");

        string nm = Input.text.Trim();

            // The checks run in order and the first failure wins: placeholder text or empty, then
            // too short, then forbidden characters.
            if (nm == startText || nm == string.Empty || nm == "<Имя игрока>")
            {

		                 FailNoName.SetActive (true);
             	        return;
            }
            if (nm.Length < nMax)
            {
            

		FailLen.SetActive (true);
                       return;
            }
            else if (!CheckName (nm))
            {
           
		          FailWords.SetActive (true);
                      return;
            }

            Name = nm;
		PhpVersionTest.I.FindPlayer (Name);
		StartCoroutine( "CheckInBase" );

    }


	/// <summary>
	/// Polls FindResponce once per frame until it is non-empty. A "founded" reply means the name is
	/// taken, so the registration window comes back with FailIdenty. Any other reply keeps the
	/// loading window up and submits the nick.
	/// </summary>
	public IEnumerator CheckInBase()
	{
	
		StateWindow (false, true);

		while (PhpVersionTest.I.FindResponce == string.Empty) {
			yield return 0;
		}
	if (PhpVersionTest.I.FindResponce == "founded") { //found 
				StateWindow (true, false);
				FailIdenty.SetActive (true);
				Debug.Log ("founded return");
		} 


		  else {
			
			StateWindow (false, true);
			Debug.Log ("register him");
			PhpVersionTest.I.SetNick (Name);

		}

		StopCoroutine ("CheckInBase");

        yield break;
    }

    bool CheckName(string name)
    {
    
		string symbol = name.Trim();

        for (int i = 0; i < symbol.Length; i++)
        {

			if (!CheckSymbol(symbol[i].ToString())){
                return false;
            }
        }


        return true;

    }


    bool CheckSymbol(string s)
    {
		for (int i = 0; i < systemSymbols.Length; i++) 
		{

			if (systemSymbols [i].ToString () == s) {
				return false;
			}
        }
        return true;
    }


	void StateWindow(bool RegWins, bool loading)
	{
		LoadingWin.SetActive (loading);
		RegWin.SetActive (RegWins);
	}
}
