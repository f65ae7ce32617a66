/*
 * Wraps an XInput gamepad as an AController. Init and each ControllerUpdate fetch a fresh
 * GamePadState for the player Index, and the getters read buttons, sticks, triggers and the D-pad
 * from that snapshot. Vibrate starts a coroutine for each call and numbers the calls with a
 * counter, so only the newest vibration turns the motors off. The motors are also stopped when the
 * application quits.
 */
using System;
using System.Collections;
using UnityEngine;
using XInputDotNetPure;

public class XboxController : AController
{
    /// <summary>
    /// This snapshot is replaced on Init and on every ControllerUpdate, so the getters reflect the
    /// last poll rather than the live pad.
    /// </summary>
    GamePadState state;
    /// <summary>
    /// Counts Vibrate calls; each coroutine keeps its own number to tell whether a newer call has
    /// started.
    /// </summary>
    int vibrating;

    public override bool IsConnected
    {
        get 
        {
            return state.IsConnected;
        }
    }
    
    protected override bool GetA()
    {
        return state.Buttons.A.Equals(ButtonState.Pressed);
    }
    
    protected override bool GetB()
    {
        return state.Buttons.B.Equals(ButtonState.Pressed);
    }
    
    protected override bool GetX()
    {
        return state.Buttons.X.Equals(ButtonState.Pressed);
    }
    
    protected override bool GetY()
    {
        return state.Buttons.Y.Equals(ButtonState.Pressed);
    }
    
    protected override bool GetLBump()
    {
        return state.Buttons.LeftShoulder.Equals(ButtonState.Pressed);
    }
    
    protected override bool GetRBump()
    {
        return state.Buttons.RightShoulder.Equals(ButtonState.Pressed);
    }

    protected override bool GetBack()
    {
        return state.Buttons.Back.Equals(ButtonState.Pressed);
    }

    protected override bool GetStart()
    {
        return state.Buttons.Start.Equals(ButtonState.Pressed);
    }

    protected override Vector2 GetLStick()
    {
        Vector2 direction = Vector2.zero;
        direction.x = state.ThumbSticks.Left.X;
        direction.y = state.ThumbSticks.Left.Y;
        return direction;
    }

    protected override bool GetLStickButton()
    {
        return state.Buttons.LeftStick == ButtonState.Pressed;
    }

    protected override Vector2 GetRStick()
    {
        Vector2 direction = Vector2.zero;
        direction.x = state.ThumbSticks.Right.X;
        direction.y = state.ThumbSticks.Right.Y;
        return direction;
    }

    protected override bool GetRStickButton()
    {
        return state.Buttons.RightStick == ButtonState.Pressed;
    }
    
    protected override float GetLTrigger()
    {
        return state.Triggers.Left;
    }
    
    protected override float GetRTrigger()
    {
        return state.Triggers.Right;
    }

    protected override Vector2 GetDPad()
    {
        Vector2 direction = Vector2.zero;
        // Opposite directions cancel, so Left and Right pressed together give x = 0.
        direction.x = (state.DPad.Left == ButtonState.Pressed ? -1 : 0) +
            (state.DPad.Right == ButtonState.Pressed ? 1 : 0);
        direction.y = (state.DPad.Down == ButtonState.Pressed ? -1 : 0) +
            (state.DPad.Up == ButtonState.Pressed ? 1 : 0);
        return direction;
    }

    public override void Init(int index)
    {
        base.Init(index);
        state = GamePad.GetState((PlayerIndex)Index);
    }

    protected override void ControllerUpdate()
    {
        base.ControllerUpdate();
        state = GamePad.GetState((PlayerIndex)Index);

    }

    public override void Vibrate(float duration, float intensity, VibrationPattern pattern = VibrationPattern.None)
    {
        // For example, two quick calls set the counter to 1 and then 2; when the first coroutine's
        // wait ends, 2 > 1, so it leaves the second call's vibration running.
        vibrating++;
        StartCoroutine(vibrate(duration, intensity, vibrating, pattern));
    }
    IEnumerator vibrate(float duration, float intensity, int numVibrating, VibrationPattern pattern)
    {
        if(pattern == VibrationPattern.None)
        {
            GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
            yield return new WaitForSeconds(duration);
            // Only the newest call switches the motors off.
            if (vibrating <= numVibrating)
            {
                GamePad.SetVibration((PlayerIndex)Index, 0, 0);
            }
        }
        else if (pattern == VibrationPattern.ShortRepeat)
        {
            float time = 0;
            // Starting off means the first pass switches the motors on.
            bool on = false;
            // time sums the nominal waits, so the loop can overrun duration by up to one pulse or
            // pause.
            while (time < duration)
            {
                // A newer Vibrate call ends this loop at once without touching the motors.
                if(numVibrating < vibrating)
                    yield break;
                if (on)
                {
                    GamePad.SetVibration((PlayerIndex)Index, 0, 0);
                    on = false;
                    yield return new WaitForSeconds(pause);
                    time += pause;
                }
                else
                {
                    GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
                    on = true;
                    yield return new WaitForSeconds(shortRepeat);
                    time += shortRepeat;
                }
            }
            if(numVibrating >= vibrating)
                GamePad.SetVibration((PlayerIndex)Index, 0, 0);
        }
        else if(pattern == VibrationPattern.LongRepeat)
        {
            float time = 0;
            // Starting on true makes the first pass switch the motors off and wait pause, so long
            // pulses begin after a gap, unlike ShortRepeat.
            bool on = true;
            while (time < duration)
            {
                if(numVibrating < vibrating)
                    yield break;
                if (on)
                {
                    GamePad.SetVibration((PlayerIndex)Index, 0, 0);
                    on = false;
                    yield return new WaitForSeconds(pause);
                    time += pause;
                }
                else
                {
                    GamePad.SetVibration((PlayerIndex)Index, intensity, intensity);
                    on = true;
                    yield return new WaitForSeconds(longRepeat);
                    time += longRepeat;
                }
            }
            if(numVibrating >= vibrating)
                GamePad.SetVibration((PlayerIndex)Index, 0, 0);
        }
    }

    void OnApplicationQuit()
    {
        // Zeroes both motors for this Index when the application quits.
        GamePad.SetVibration((PlayerIndex)Index, 0, 0);
    }
    
}
