// Stand-in for Unity's Camera, renderers, sprites, textures and materials (engine not available here; nothing is drawn).

namespace UnityEngine
{
	// Looks along +z from its position (its rotation is ignored); viewport z is the depth in front of it.
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1;
		static Camera cached;

		public static Camera main
		{
			get
			{
				if (cached != null && cached.isActiveAndEnabled && cached.CompareTag("MainCamera")) return cached;
				cached = null;
				foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return cached = c;
				return null;
			}
		}

		float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			return transform.position + new Vector3((p.x - 0.5f) * 2 * h * aspect, (p.y - 0.5f) * 2 * h, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float h = HalfHeight(d.z);
			if (h == 0) return new Vector3(0.5f, 0.5f, d.z);
			return new Vector3(d.x / (2 * h * aspect) + 0.5f, d.y / (2 * h) + 0.5f, d.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material sharedMaterial;

		// Unity's renderer.material: a copy of the shared material, owned by this renderer from first use.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || !ReferenceEquals(sharedMaterial.owner, this))
				{
					sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set => sharedMaterial = value;
		}

		internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.zero);

		// World box of the local box through position, rotation and lossy scale.
		public Bounds bounds
		{
			get
			{
				Bounds l = Local;
				Vector3 p = transform.position, s = transform.lossyScale, mn = l.min, mx = l.max;
				Quaternion r = transform.rotation;
				Bounds w = new Bounds(p + r * Vector3.Scale(s, mn), Vector3.zero);
				for (int i = 1; i < 8; i++)
					w.Encapsulate(p + r * Vector3.Scale(s, new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
				return w;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		// Stand-in only: the size of the mesh in local units (the scene sets it; Unity reads it from the mesh).
		public Vector3 meshSize = Vector3.one;
		internal override Bounds Local => new Bounds(Vector3.zero, meshSize);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override Bounds Local => sprite != null ? sprite.bounds : base.Local;
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; } // in pixels, as Unity has it
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds => new Bounds(new Vector3(rect.width * 0.5f - pivot.x, rect.height * 0.5f - pivot.y) / pixelsPerUnit, new Vector3(rect.width, rect.height) / pixelsPerUnit);

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
			=> new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		internal int w, h;
		public int width => w;
		public int height => h;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { w = width; h = height; this.format = format; }
		// Nothing is drawn, so there are no screen pixels to read; uploading changes nothing either.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public static class ImageConversion
	{
		// Takes the size of a PNG image (its header); other data is refused.
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
		{
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
			tex.w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			tex.h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		internal Renderer owner;
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
		}
		// Texture tiling only changes how a texture is drawn, and nothing is drawn here.
		public void SetTextureScale(string name, Vector2 value) { }
		public void SetTextureOffset(string name, Vector2 value) { }
	}
}
