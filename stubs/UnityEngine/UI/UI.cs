// Stand-in for UnityEngine.UI (uGUI): the components keep the values the game sets; nothing drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		Color color_ = Color.white;
		public virtual Color color { get { return color_; } set { color_ = value; } }
	}

	public class Text : Graphic
	{
		string text_ = "";
		public virtual string text { get { return text_; } set { text_ = value; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
