// Stand-in for the Unity engine's UI (UnityEngine.UI): only the members that the scripts and the start use.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = Color.white;
		public Material material = new Material();
		// No art here: the placeholder keeps its size.
		public void SetNativeSize() { }
	}

	public class Text : Behaviour {
		public string text;
		public Color color = Color.white;
		public Font font;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}

	public class ScrollRect : Behaviour { }

	public class CanvasScaler : Behaviour {
		public float matchWidthOrHeight;
	}
}
