using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameTests {

	[Fact]
	public void AFrameWakesTheScriptsAndMovesTheBodies() {
		EngineHost.Reset();
		GameObject go = new GameObject("Input");
		go.AddComponent<InputManager>();
		go.AddComponent<Rigidbody2D>().velocity = new Vector2(60, 0);

		EngineHost.Step(1 / 60f);

		Assert.Equal(1, go.transform.position.x, 3);
		Assert.Equal(0, InputManager.Instance.RequestController().Index);
		Assert.Equal(1, InputManager.Instance.RequestController().Index);
	}
}
