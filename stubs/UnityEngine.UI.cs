// Stand-in for Unity's UI package: a slider's value and a text's string, no drawing.
namespace UnityEngine.UI
{
	public class Slider : Component { public float value; }
	public class Text : Component { public string text; }
}
