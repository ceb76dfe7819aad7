// Stand-in for Unity's UI package (UnityEngine.UI: Text, Image, Slider) and its event system
// (UnityEngine.EventSystems: IPointerDownHandler, PointerEventData). Nothing is drawn: each keeps
// what it would show.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = string.Empty;
		public Color color = Color.black;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Slider : MonoBehaviour {
		public float value;
	}
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}
}
