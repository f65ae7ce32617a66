/*
 * Reads one pad each frame through the abstract getters a subclass supplies, turning the A and B
 * levels into presses that last one frame and keeping the left stick for the game to read.
 * Subclasses also supply the connection state and vibration, and Init records which pad index the
 * controller reads.
 */
using UnityEngine;

public enum VibrationPattern { None, ShortRepeat, LongRepeat }

/// <summary>
/// A player's controller: reads its inputs every frame and vibrates.
/// </summary>
public abstract class AController : MonoBehaviour
{
    public int Index;

    // Vibration timings in seconds.
    public float pause = 0.1f;
    public float shortRepeat = 0.1f;
    public float longRepeat = 0.4f;

    public bool AButtonDown { get; private set; }
    public bool BButtonDown { get; private set; }
    public Vector2 LeftStick { get; private set; }

    /// <summary>
    /// These hold each button's level from the last frame; a press is reported only when the button
    /// was up then and is down now.
    /// </summary>
    bool aHeld;
    bool bHeld;

    public abstract bool IsConnected { get; }

    protected abstract bool GetA();
    protected abstract bool GetB();
    protected abstract bool GetX();
    protected abstract bool GetY();
    protected abstract bool GetLBump();
    protected abstract bool GetRBump();
    protected abstract bool GetBack();
    protected abstract bool GetStart();
    protected abstract Vector2 GetLStick();
    protected abstract bool GetLStickButton();
    protected abstract Vector2 GetRStick();
    protected abstract bool GetRStickButton();
    protected abstract float GetLTrigger();
    protected abstract float GetRTrigger();
    protected abstract Vector2 GetDPad();

    public abstract void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None);

    public virtual void Init(int index)
    {
        Index = index;
    }

    void Update()
    {
        ControllerUpdate();
    }

    /// <summary>
    /// A button is down only on the frame it goes down.
    /// </summary>
    protected virtual void ControllerUpdate()
    {
        bool a = GetA();
        // If A is held for three frames, AButtonDown reads true, false, false.
        AButtonDown = a && !aHeld;
        aHeld = a;

        bool b = GetB();
        BButtonDown = b && !bHeld;
        bHeld = b;

        LeftStick = GetLStick();
    }
}
