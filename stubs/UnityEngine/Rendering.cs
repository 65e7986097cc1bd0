// Stand-in for Unity's rendering components (Renderer and its kinds, Material, Shader, MeshFilter, Light, Camera,
// ParticleSystem, RenderSettings, GUIText): nothing is drawn; they hold their settings, and the camera does the
// projection math that picking (ScreenPointToRay) and screen placement need.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		[NonSerialized] private bool _Enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public bool castShadows = true;
		public bool receiveShadows = true;
		[NonSerialized] private bool _Instanced;

		public bool enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}

		/// <summary>
		/// Unity reports whether any camera sees the renderer; this stub only checks that it is
		/// enabled and its object is active in the hierarchy.
		/// </summary>
		public bool isVisible { get { return _Enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		/// <summary>The renderer's own copies of its materials, made on first use as in Unity.</summary>
		public Material[] materials
		{
			get
			{
				if (!_Instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
					_Instanced = true;
				}
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				_Instanced = true;
			}
		}

		public Material material
		{
			get
			{
				if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material((Shader)null) };
				return materials[0];
			}
			set
			{
				sharedMaterials = new[] { value };
				_Instanced = true;
			}
		}

		/// <summary>
		/// Unity gives the world-space box around the drawn mesh; this stub centres a box the size
		/// of lossyScale on the transform's position.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public partial class MeshRenderer : Renderer { }

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}

	public partial class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}

	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh ?? (sharedMesh = new Mesh()); }
			set { sharedMesh = value; }
		}
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name, where Unity returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		private readonly Dictionary<string, object> _Properties = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue;

		public Material(Shader shader)
		{
			this.shader = shader;
			color = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (var p in source._Properties) _Properties[p.Key] = p.Value;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return Get("_MainTex_ST_Offset", Vector2.zero); }
			set { _Properties["_MainTex_ST_Offset"] = value; }
		}

		public Vector2 mainTextureScale
		{
			get { return Get("_MainTex_ST_Scale", Vector2.one); }
			set { _Properties["_MainTex_ST_Scale"] = value; }
		}

		private T Get<T>(string name, T defaultValue)
		{
			object v;
			return _Properties.TryGetValue(name, out v) && v is T ? (T)v : defaultValue;
		}

		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { _Properties[propertyName] = color; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { _Properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { _Properties[propertyName] = texture; }
	}

	public partial class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
		public LightType type = LightType.Point;
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	/// <summary>A perspective (or orthographic) camera; main is the first enabled camera tagged MainCamera.</summary>
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		/// <summary>The old name of main.</summary>
		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get { return UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		/// <summary>
		/// Taken from the whole screen with rect ignored, where Unity uses the camera's own
		/// viewport.
		/// </summary>
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>A ray from the camera through a screen point (pixels, origin bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			if (orthographic)
			{
				Vector3 origin = transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize);
				return new Ray(origin, transform.forward);
			}
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1f);
			// Unlike Unity, the ray starts at the camera's position rather than on the near clip
			// plane.
			return new Ray(transform.position, dir);
		}

		/// <summary>Screen pixels (origin bottom left) and z = distance along the view direction.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				float z = Math.Abs(local.z) < 1E-6f ? 1E-6f : local.z;
				nx = local.x / (z * tan * aspect);
				ny = local.y / (z * tan);
			}
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public partial class ParticleSystem : Component
	{
		[NonSerialized] private bool _Playing;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;

		public bool isPlaying { get { return _Playing; } }
		public bool isStopped { get { return !_Playing; } }
		public int particleCount { get { return 0; } }

		public void Play() { _Playing = true; }
		/// <summary>
		/// withChildren is ignored, so child systems are not started as they are in Unity.
		/// </summary>
		public void Play(bool withChildren) { _Playing = true; }
		public void Stop() { _Playing = false; }
		public void Stop(bool withChildren) { _Playing = false; }
		/// <summary>
		/// Pausing only clears the playing flag, so isStopped turns true, where Unity reports a
		/// paused system as neither playing nor stopped.
		/// </summary>
		public void Pause() { _Playing = false; }
		public void Clear() { }

		private void Awake() { if (playOnAwake) _Playing = true; }
	}

	public static partial class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox { get; set; }
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public partial class GUIElement : Behaviour { }

	public partial class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Material material;
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public Color color = Color.white;
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}
}
