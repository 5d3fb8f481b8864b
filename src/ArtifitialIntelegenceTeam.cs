/*
 * Waits until GameMode has a GlobalPlayer, then marks this object as ally or enemy of that player.
 * Allies take the player's team number, a green HUD colour, hidden distance and arrow, and the
 * ally flag. Every other team value gets team 0 and red. The team is also copied to a Player
 * component on the same object if there is one.
 */
using System.Collections;
using UnityEngine;

public class ArtifitialIntelegenceTeam : MonoBehaviour {
	private int _team;

	[SerializeField]
	public AritifitialIntelegenceTeam _currentTeam;

	void Start() {
		StartCoroutine(WaitingPlayer());
	}

	/// <summary>
	/// Re-reads GameMode.instance every frame, since it can still be null when Start runs.
	/// </summary>
	IEnumerator WaitingPlayer() {
		GameMode game = GameMode.instance;
		while (true) {
			if (game != null && game.GlobalPlayer != null) {
				break;
			}

			yield return null;
			game = GameMode.instance;
		}

		Player player = game.GlobalPlayer;

		// Requires a Targetable on the same object, because its HUD info is written in both
		// branches.
		Targetable _targetable = this.GetComponent<Targetable>();

		Color _color = Color.red;
		// Any value other than ALLY takes the enemy branch.
		if (this._currentTeam == AritifitialIntelegenceTeam.ALLY) {
			_color = Color.green;

			_team = player.Plyer_GetTeam();

			_targetable._hudInfo.ShowDistance = false;
			_targetable._hudInfo.ShowDynamically = false;
			_targetable._hudInfo.Arrow.ShowArrow = false;

			_targetable._isAllyForLocalPlayer = true;

			Player _current = this.GetComponent<Player>();
			if (_current != null) {
				_current._Team = player.Plyer_GetTeam();
			}

		} else {
			_team = 0;
			Player _current = this.GetComponent<Player>();
			if (_current != null) {
				_current._Team = 0;
			}
		}

		_targetable._hudInfo.m_Color = _color;
	}

	/// <summary>
	/// Returns 0 until WaitingPlayer has finished.
	/// </summary>
	public int GetTeam() {
		return _team;
	}

}
