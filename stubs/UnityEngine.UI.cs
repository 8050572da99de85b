// Stand-in for Unity's UI package (UnityEngine.UI): an Image and a Text, holding what they show.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}
}
