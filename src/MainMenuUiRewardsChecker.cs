/*
 * On Start, shows the round-stats panel when the scene has a RewardTracker that reports a received
 * reward. The panel is never hidden here.
 */
using UnityEngine;

public class MainMenuUiRewardsChecker : MonoBehaviour
{
    public RectTransform _roundStatsRectTransform;

    void Start()
    {

        var rewardTracker = FindObjectOfType<RewardTracker>();

        // Nothing to do
        if(rewardTracker == null)
        {
            return;
        }

        // No rewards
        if(!rewardTracker.AnyRewardsRecived())
        {
            return;
        }
        if(_roundStatsRectTransform != null)
        {
            _roundStatsRectTransform.gameObject.SetActive(true);
        }

    }
}
