/*
 * Base for game phases. StateMachine sets Machine, runs OnExit and OnEnter as coroutines on the
 * state, and calls OnUpdate between switches.
 */
using UnityEngine;
using System.Collections;

public abstract class State : MonoBehaviour
{
    protected StateMachine Machine;
    
    public virtual IEnumerator OnEnter()
	{
		yield break;
	}
	
	public virtual void OnUpdate()
	{
		
	}
	
	public virtual IEnumerator OnExit()
	{
		yield break;
	}
	
	public void SetMachine(StateMachine s)
	{
		Machine = s;
	}
}
