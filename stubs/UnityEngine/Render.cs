// Stand-in for the Unity engine: sprites, the camera, UI text and text assets. Nothing is drawn:
// the host prints what would be on the screen. Not Unity's code.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public bool flipX;
		public int sortingOrder;
	}

	public class TextAsset : Object
	{
		public readonly string text;
		public TextAsset(string text) { this.text = text; }
	}

	// 100 screen pixels a unit, the screen's centre on the camera; the screen is 480 by 320.
	public class Camera : Component
	{
		public Color backgroundColor;
		public static Camera main
		{
			get
			{
				GameObject g = Engine.objects.Find(o => !o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return new Vector3((p.x - 240f) / 100f + transform.position.x, (p.y - 160f) / 100f + transform.position.y, 0f);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return new Vector3((p.x - transform.position.x) * 100f + 240f, (p.y - transform.position.y) * 100f + 160f, 0f);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
