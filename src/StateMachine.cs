/*
 * Moves between State components. SwitchState, run as a coroutine, waits for the old state's
 * OnExit and then the new state's OnEnter, and switching keeps Update from calling OnUpdate during
 * either. Passing null only exits the current state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StateMachine
{
    public State CurrentState;

    private bool switching;
    
    public IEnumerator SwitchState(State s)
    {
        switching = true;
        
        if (CurrentState != null)
        {
            yield return CurrentState.StartCoroutine(CurrentState.OnExit());            
        }
        
        CurrentState = s;
        
        if (CurrentState != null)
        {
            CurrentState.SetMachine(this);
            yield return CurrentState.StartCoroutine(CurrentState.OnEnter());
        }

        switching = false;
    }
    
    public void Update()
    {
        if (!switching)
        {
            if (CurrentState != null)
            {
                CurrentState.OnUpdate();
            }
        }
    }
}
