/*
 * Shows tutorial panels one at a time and slows the game while one is shown. EnableTutorial hides
 * all panels and shows the one at the given index. A pointer click on this object, or Skip, hides
 * them all and restores normal time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UiTurotial : MonoBehaviour, IPointerClickHandler
{
    public List<RectTransform> _tutorialPanel;

    void Start()
    {
    }

    private void DisableAllTurials()
    {
        foreach (RectTransform tutorial in _tutorialPanel)
        {
            tutorial.gameObject.SetActive(false);
        }
    }

    public void EnableTutorial(int index, bool pause = true)
    {
        Pause(pause);
        DisableAllTurials();

        // An index outside _tutorialPanel throws ArgumentOutOfRangeException, after time has
        // already been slowed and all panels hidden.
        _tutorialPanel[index].gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData evd)
    {
        Skip();
    }

    public void Skip()
    {
        Debug.Log("Click");
        DisableAllTurials();
        Pause(false);
    }

    private void Pause(bool pause)
    {
        // Pausing slows time to 0.2 rather than stopping it, so the game keeps running at a fifth
        // of normal speed.
        Time.timeScale = pause ? 0.2f : 1f;
    }
}
