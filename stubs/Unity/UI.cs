// Stand-in for UnityEngine.UI: the UI components the scripts read and set. Nothing is drawn;
// each keeps its values. Buttons are pressed by the host calling their handler.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Mask : Behaviour
	{
		public bool showMaskGraphic = true;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Password }
		public ContentType contentType;
		public string text = "";
	}
}
