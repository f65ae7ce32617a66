using UnityEngine;

/// <summary>
/// Owns a controller for each of the four pads and hands them out in order.
/// </summary>
public class InputManager : Singleton<InputManager>
{
	AController[] controllers;
	int handedOut;

	void Awake()
	{
		controllers = new AController[4];
		for (int i = 0; i < controllers.Length; i++)
		{
			controllers[i] = gameObject.AddComponent<XboxController>();
			controllers[i].Init(i);
		}
	}

	public AController RequestController()
	{
		return controllers[handedOut++];
	}
}
