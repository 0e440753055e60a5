// Stands in for the Unity engine's renderers and UI: colours, texts and alphas are kept, nothing is drawn.
using System;

namespace UnityEngine {

	public class Material {
		public Color color = Color.white;

		public void SetColor(string name, Color value) {
			color = value;
		}
	}

	public class Renderer : Component {
		public Material material = new Material();

		internal override void Cloned() {
			material = new Material { color = material.color };
		}
	}

	public class MeshRenderer : Renderer {
	}

	// The alpha moves linearly to its target over the fade's time, its first step taken at the call.
	public class CanvasRenderer {
		float alpha = 1, target = 1, step;

		public Color GetColor() {
			return new Color(1, 1, 1, alpha);
		}

		public void SetAlpha(float alpha) {
			this.alpha = target = alpha;
		}

		internal void Fade(float to, float duration) {
			target = to;
			step = duration > 0 ? Math.Abs(to - alpha) * Time.deltaTime / duration : float.MaxValue;
			Engine.fades.Add(this);
			Advance();
		}

		internal void Advance() {
			alpha = alpha < target ? Math.Min(alpha + step, target) : Math.Max(alpha - step, target);
			if(alpha == target)
				Engine.fades.Remove(this);
		}
	}
}

namespace UnityEngine.UI {

	public class Image : Component {
		public CanvasRenderer canvasRenderer = new CanvasRenderer();

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			canvasRenderer.Fade(alpha, duration);
		}
	}

	public class Text : Component {
		public string text;
	}
}
