// Stand-in for the Unity engine: box colliders, layer masks and OverlapPoint. The triggers between
// colliders are sent by Engine.Frame. Not Unity's code.
namespace UnityEngine
{
	public class Collider2D : Component
	{
		public Vector2 size = new Vector2(0.16f, 0.16f);	// world units, centred on the object

		internal bool Holds(Vector2 p)
		{
			Vector3 c = transform.position;
			return System.Math.Abs(p.x - c.x) <= size.x / 2 && System.Math.Abs(p.y - c.y) <= size.y / 2;
		}
		internal bool Meets(Collider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			return System.Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 && System.Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			foreach (Collider2D c in Engine.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(point)) return c;
			}
			return null;
		}
	}
}
