// Stand-in for the Unity engine (UnityEngine, 4.x API): renderers, materials, particles and the UI
// text. They hold the values the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		internal Material Copy() {
			Material copy = new Material { color = color };
			foreach (KeyValuePair<string, float> pair in floats)
				copy.floats[pair.Key] = pair.Value;
			return copy;
		}

		public float GetFloat(string property) {
			float value;
			return floats.TryGetValue(property, out value) ? value : 0;
		}

		public void SetFloat(string property, float value) {
			floats[property] = value;
		}
	}

	public class Renderer : Component {
		Material ownMaterial = new Material();

		public Material material { get { return ownMaterial; } }

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.ownMaterial = ownMaterial.Copy();
			return copy;
		}
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time;
	}

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];
		internal float startWidth, endWidth;

		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}

		public void SetWidth(float start, float end) {
			startWidth = start;
			endWidth = end;
		}
	}

	public class ParticleSystem : Component {
		internal bool playing;

		/// <summary>
		/// Play only sets a flag in this stub and starts no child systems, unlike Unity, whose Play
		/// also plays the children by default.
		/// </summary>
		public void Play() {
			playing = true;
		}

		public void Stop() {
			playing = false;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}
}
