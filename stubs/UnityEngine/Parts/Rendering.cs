// Stand-in for UnityEngine (rendering: renderers, materials, sprites, textures, camera, light, screen): plain C#, nothing drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Material source) { if (source != null) color = source.color; }
	}

	public class Renderer : Component
	{
		Material material_;
		bool own;
		public int sortingOrder;
		public Material sharedMaterial { get { return material_ ?? (material_ = new Material(null)); } }
		// As Unity: the first use gives the renderer its own copy of the shared material.
		public Material material { get { if (!own) { material_ = new Material(sharedMaterial); own = true; } return material_; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture : Object { }

	// Blank: nothing reads its pixels or size.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { rect = rect }; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// Orthographic 2D camera looking down +z, no rotation.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = PixelsPerUnit;
			return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			float k = PixelsPerUnit;
			return new Vector3((s.x - Screen.width / 2f) / k + c.x, (s.y - Screen.height / 2f) / k + c.y, s.z + c.z);
		}
	}
}
