using UnityEngine;

public class MainMenuUiLoadingBoxBehaviour : MonoBehaviour {

	public GameObject _loadingBox;

	public void StateLoading(bool state){
		_loadingBox.SetActive(state);
	}
}
