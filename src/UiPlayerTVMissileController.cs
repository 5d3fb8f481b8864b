/*
 * Shows the TV-missile overlay exactly while a missile camera has been handed in through
 * SetCurrentCamera, and hides it once that reference is null.
 */
using UnityEngine;

public class UiPlayerTVMissileController : MonoBehaviour
{
    public RectTransform TVMissileRoot;

    private WeapBulletTVCamera _currentTVCamera;

    private void Update()
    {
        // The active state is written only when it differs from what is wanted.
        if(TVMissileRoot.gameObject.activeSelf != (_currentTVCamera != null))
        {
            TVMissileRoot.gameObject.SetActive(_currentTVCamera != null);
        }
    }

    public void SetCurrentCamera(WeapBulletTVCamera cam)
    {
        _currentTVCamera = cam;
    }
}
