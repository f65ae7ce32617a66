using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A coroutine that can be ended from outside; Stop() runs the stop callbacks.
/// </summary>
public class StoppableCoroutine : IEnumerator {

	IEnumerator routine;
	bool stopped;
	List<Action> stopCallbacks = new List<Action>();

	public StoppableCoroutine(IEnumerator routine) {
		this.routine = routine;
	}

	public object Current {
		get { return routine.Current; }
	}

	public bool MoveNext() {
		return !stopped && routine.MoveNext();
	}

	public void Reset() {
		routine.Reset();
	}

	public void AddStopCallback(Action callback) {
		stopCallbacks.Add(callback);
	}

	public void Stop() {
		stopped = true;
		foreach (Action callback in stopCallbacks) {
			callback();
		}
	}
}
