/*
 * Writes a chat entry's name, message and time straight into its three labels; only the time can
 * be read back.
 */
using UnityEngine;

public class UI_ChatMessage : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel MessageLabel;
	public UILabel TimeLabel;


	public string Name {
		set { NameLabel.text = value; }
	}

	public string Message {
		set { MessageLabel.text = value; }
	}

	public string Time {
		get { return TimeLabel.text; }
		set { TimeLabel.text = value; }
	}

}
