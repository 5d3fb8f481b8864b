/*
 * Fades the alpha of an Image or Text on the same GameObject from From toward To at Speed units
 * per second, keeping RGB fixed at DefaultColor. Awake picks the target and captures its colour,
 * then Reset restarts at From; OnEnable also runs Reset. Update advances the fade each frame
 * according to Style. Every write goes through the curretValue setter, which pushes the new colour
 * to the chosen component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Fades the alpha of a sibling Image or Text. RGB stays at DefaultColor, which Awake copies from
/// that component.
/// </summary>
public class TweenAlpha_StandartGUI : MonoBehaviour {
    public enum TweenTargetType {
        Image,
        Text
    }

    /// <summary>
    /// None of these styles reverses direction. Once stops at To. Loop jumps back to From when
    /// within 0.05 of To. PinPong3 does the same but counts cycles and removes itself after
    /// PingPongIterationMax of them. PinPong counts cycles with no limit.
    /// </summary>
    public enum TweenStyle {
        Once,
        Loop,
        PinPong3,
        PinPong
    }

    /// <summary>
    /// Set only in Awake; it selects which component the curretValue setter writes to.
    /// </summary>
    protected TweenTargetType TweenTarget;
    /// <summary>
    /// Incremented each time a cycle restarts; Reset does not clear it.
    /// </summary>
    protected int CurrentPingPongIterations;
    protected bool IsCompleted;

    public TweenStyle Style;
    public float From = 1f;
    public float To;
    public float Speed = .3f;
    public int PingPongIterationMax = 10;
    public Color DefaultColor;

    private Image curImage;
    private Text currentText;
    private float curValue;

    protected Image CurrentImage {
        get {
            return curImage ?? (curImage = GetComponent<Image>());
        }
    }

    protected Text CurrentText {
        get {
            return currentText ?? (currentText = GetComponent<Text>());
        }
    }

    /// <summary>
    /// Assigning here is the only path that updates the component. If the component is missing, the
    /// value is stored but nothing on screen changes.
    /// </summary>
    protected float curretValue {
        get {
            return curValue;
        }
        set {
            curValue = value;
            var color = new Color(DefaultColor.r, DefaultColor.g, DefaultColor.b, curValue);
            switch (TweenTarget) {
                case TweenTargetType.Image:
                    if (CurrentImage != null) {
                        CurrentImage.color = color;
                    }
                    break;
                case TweenTargetType.Text:
                    if (CurrentText != null) {
                        CurrentText.color = color;
                    }
                    break;
            }
        }
    }

    public void Reset() {
        curretValue = From;
        IsCompleted = false;
    }

    void Awake() {
        if (gameObject.GetComponent<Image>() != null) {
            TweenTarget = TweenTargetType.Image;
        }
        // Checked after Image, so when both components exist, Text becomes the target.
        if (gameObject.GetComponent<Text>() != null) {
            TweenTarget = TweenTargetType.Text;
        }
        // Runs before the first Reset so that the setter keeps the component's own RGB.
        DefaultColor = TweenTarget == TweenTargetType.Image ? CurrentImage.color : CurrentText.color;
        Reset();
    }

    void OnEnable() {
        Reset();
    }

    void Update() {
        if (IsCompleted) return;
        switch (Style) {
            case TweenStyle.Loop:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed*Time.deltaTime);
                // With From 1, To 0 and Speed 0.3, alpha comes within 0.05 of To after about 3.2
                // s. It is then set back to From in the same frame.
                if (Math.Abs(curretValue - To) < 0.05f) {
                    curretValue = From;
                }
                break;
            case TweenStyle.Once:
                // IsCompleted is never set here, so after alpha reaches To it is reassigned To
                // every frame.
                curretValue = Mathf.MoveTowards(curretValue, To, Speed*Time.deltaTime);
                break;

            case TweenStyle.PinPong3:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed*Time.deltaTime);
                if (Math.Abs(curretValue - To) < 0.05f) {
                    curretValue = From;
                    CurrentPingPongIterations++;
                    if (CurrentPingPongIterations >= PingPongIterationMax) {
                        // The final alpha is 1 regardless of From and To. Destroy(this) removes
                        // only this component and leaves the graphic in place.
                        curretValue = 1f;
                        IsCompleted = true;
                        Destroy(this);
                    }
                }
                break;

            case TweenStyle.PinPong:
                curretValue = Mathf.MoveTowards(curretValue, To, Speed*Time.deltaTime);
                if (Math.Abs(curretValue - To) < 0.05f) {
                    curretValue = From;
                    CurrentPingPongIterations++;
                }
                break;

        }

    }
}
