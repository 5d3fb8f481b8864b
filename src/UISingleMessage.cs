/*
 * Queues short on-screen messages and shows them one at a time through the aircraft HUD kill
 * effect. AddMessage appends a UISingleMessageLabel with a two-second timer. FixedUpdate ticks
 * only the head of Stack, restarting the effect with its text on each tick. It plays a sound on
 * the message's first shown tick and drops the message once its timer runs out.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


[Serializable]
public class UISingleMessageLabel
{
    float timeOut;
    
    /// <summary>
    /// There are two text slots, so any index passed to SetLabel or GetLabel must be 0 or 1.
    /// </summary>
    string[] label = new string[] { "", "" };

    bool active = false;



    /// <summary>
    /// Subtracts the frame time and reports true once the timer is at or below zero.
    /// </summary>
    public bool UpdateMessage()
    {
        timeOut -= Time.deltaTime;

        if (timeOut <= 0.0f)
        {
            return true;
        }

        return false;
    }


    public void SetLabel(string l, int index = 0)
    {
        label[index] = l;
    }


    public void SetTime(float t)
    {
        timeOut = t;
    }

    public string GetLabel(int index = 0)
    {
        return label[index];
    }

    public float GetTime()
    {
        return timeOut;
    }


    /// <summary>
    /// Returns true only when the status actually changes, so callers can react just once.
    /// </summary>
    public bool SetActiveStatus(bool status)
    {
        if (status != active)
        {
            active = status;
            return true;
        }

        return false;
    }

}


public class UISingleMessage : MonoBehaviour
{
    const float MESSAGETIMEOUT = 2.0f;

    public static UISingleMessage instance;

   
    public Color defaultColor;


    public AudioClip messagePick;

    public List<UISingleMessageLabel> Stack;

    public string postfixColor = "[ffffff]";

    UiPlayerAcircrafthud _hud;

    /// <summary>
    /// Looked up lazily and cached, so a HUD created after this component is still found on first
    /// use.
    /// </summary>
    UiPlayerAcircrafthud Hud
    {
        set { _hud = value; }

        get 
        { 
            if (_hud == null)
            {
                _hud = (UiPlayerAcircrafthud)GameObject.FindObjectOfType(typeof(UiPlayerAcircrafthud));
            }
            return _hud; 
        }
    }

    void Start()
    {
        instance = this;

        SetVisible(false);

    }


    void FixedUpdate()
    {

        if (Stack.Count > 0)
        {
            // The return below ends the loop after the first message, so removing it here never
            // continues the enumeration, and later messages wait their turn.
            foreach(UISingleMessageLabel m in Stack)
            {
                if (m.UpdateMessage())
                {
                    Stack.Remove(m);
                }
                else
                {
                    SetOutputLabel(m.GetLabel(0), m.GetLabel(1), m.GetTime());

                   
                    // This is true only on the first active tick, so the sound plays once per
                    // message.
                    if (m.SetActiveStatus(true))
                    {
                        AudioPlay();
                    } 
                }

                if (Stack.Count == 0)
                {
                    SetVisible(false);
                }

                return;
            }
        }

    }


    public void AddMessage(string prefix)
    {
        Debug.LogError("OK 3");
        UISingleMessageLabel m = new UISingleMessageLabel();
        m.SetLabel(prefix, 0);
        m.SetTime(MESSAGETIMEOUT);

        Stack.Add(m);


        SetVisible(true);

    }

    public void SetOutputLabel(string prefix, string postfix, float a)
    {
        // The remaining time, falling from 2.0 toward 0, becomes the colour alpha.
        defaultColor.a = a;
        Debug.LogError("OK");
        if (Hud!=null)
        {

            Debug.LogError("OK 2");

            Hud._killEffect.gameObject.SetActive(true);
            Hud._killEffect.StartEffect(prefix);
        }
    }


    public void SetVisible(bool state)
    {
    }

    public void AudioPlay()
    {
        if (messagePick != null)
        {
            BB_AudioSys.instance.Play(messagePick, Camera.main.transform, 0.25f);
        }
    }
}
