/*
 * Holds the title, description and image that MainMenuUiRewardItemReachWindow.StartMessage shows
 * in its unlock window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RewardMessage
{
    public string _title;
    public string _description;

    public Sprite _ImageSprite;

    public RewardMessage(string title, string description, Sprite image)
    {
        _title = title;
        _description = description;
        _ImageSprite = image;
    }

}
