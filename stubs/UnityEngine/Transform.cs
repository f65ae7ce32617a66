// Stand-in for the Unity engine (UnityEngine, 4.x API): Transform. A child keeps its offset from its
// parent and moves with it; rotation and scale are held but not applied to children's positions.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Vector3 forward = Vector3.forward;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value) {
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void Rotate(Vector3 eulers) {
			eulerAngles += eulers;
		}

		internal override Component Copy() {
			Transform copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			copy.parentTransform = null;
			return copy;
		}
	}
}
