/*
 * Rebuilds the player score list from scratch every frame. It destroys the previous lines and
 * collects the owners of targets that have a vehicle and are not the global player. It then sorts
 * them and clones the hidden reference line for each.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayersLog : MonoBehaviour
{
    public List<PlayerLogLine> _logLines = new List<PlayerLogLine>();

    public RectTransform scroll;

    public PlayerLogLine reference;

    void Start()
    {
        reference.gameObject.SetActive(false);
    }

    void Update()
    {
        foreach (var logLine in _logLines)
        {
            if (logLine != null)
            {
                Destroy(logLine.gameObject);
            }
        }

        _logLines.Clear();

        var list = new List<PhotonPlayer>();

        foreach (var target in GameMode.instance.Targets)
        {
            var playerVehicle = target.GetVehicle();
            if (playerVehicle == null) continue;
            if (playerVehicle._isGlobalPlayer) continue;
            list.Add(playerVehicle.photonView.owner);
        }

        // OrderBy is ascending, so the lowest frag score is listed first; a missing score counts
        // as 0.
        list = list.OrderBy(player => player.customProperties.ContainsKey(CustomProperties.FRAG_SCORE.ToString()) ? (int)player.customProperties[CustomProperties.FRAG_SCORE.ToString()] : 0).ToList();

        foreach (var player in list)
        {
            if (player == null) continue;

            GameObject newLogLineObject = Instantiate(reference.gameObject, scroll.transform.position, scroll.transform.rotation) as GameObject;

            var newLogLine = newLogLineObject.GetComponent<PlayerLogLine>();

            newLogLineObject.transform.SetParent(scroll.transform, false);
            // Activates the clone, which starts inactive because the reference was hidden in
            // Start.
            newLogLineObject.gameObject.SetActive(true);
            newLogLine.Player = player;

            _logLines.Add(newLogLine);
        }
    }
}
