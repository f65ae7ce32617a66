using UnityEngine;

/// <summary>
/// A LineRenderer that remembers its width and the two ends it is given, which it can't report.
/// </summary>
public class ImprovedLineRenderer : MonoBehaviour {

	public LineRenderer Line;

	float width;
	Vector3[] positions = new Vector3[2];

	public float StartWidth {
		get { return width; }
	}

	public void SetWidth(float w) {
		width = w;
		Line.SetWidth(w, w);
	}

	public void SetPosition(int index, Vector3 position) {
		positions[index] = position;
		Line.SetPosition(index, position);
	}

	public Vector3 GetPosition(int index) {
		return positions[index];
	}
}
