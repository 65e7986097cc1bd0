// Stand-in for Unity's UnityEngine.Resources and the assets it loads (TextAsset, Texture, Texture2D, AudioClip,
// Font). Assets are files under Resources.Root (path + extension); missing art is a blank placeholder (an empty
// file with the asset's extension); prefab paths give the object the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		private static readonly Dictionary<string, Object> _Loaded = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Func<GameObject>> _Prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>The folder that holds the game's Resources; the host sets it.</summary>
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Registers a prefab: the builder makes the template once, when it is first loaded.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { _Prefabs[path] = build; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			Object asset;
			if (_Loaded.TryGetValue(key, out asset) && asset) return asset;
			asset = Find(path, systemTypeInstance);
			if (asset != null) _Loaded[key] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { _IsDone = true }; }

		private static Object Find(string path, Type type)
		{
			Func<GameObject> build;
			if (_Prefabs.TryGetValue(path, out build) && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject prefab = BuildAsset(build);
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
				return prefab;
			}
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f))
			{
				Object asset = FromFile(file);
				if (asset != null && type.IsInstanceOfType(asset))
				{
					asset.name = name;
					return asset;
				}
			}
			return null;
		}

		private static GameObject BuildAsset(Func<GameObject> build)
		{
			bool before = Engine.BuildingAsset;
			Engine.BuildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				Engine.BuildingAsset = before;
			}
		}

		private static Object FromFile(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
				case ".xml":
				case ".bytes":
				case ".csv":
				case ".json":
					return new TextAsset(File.ReadAllBytes(file));
				case ".png":
				case ".jpg":
				case ".tga":
				case ".psd":
					return new Texture2D(file);
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip(file);
				case ".ttf":
				case ".otf":
					return new Font();
			}
			return null;
		}
	}

	public partial class TextAsset : Object
	{
		private readonly byte[] _Bytes;

		public TextAsset() : this(new byte[0]) { }

		internal TextAsset(byte[] bytes) { _Bytes = bytes; }

		public byte[] bytes { get { return _Bytes; } }

		public string text { get { return Encoding.UTF8.GetString(_Bytes); } }

		public override string ToString() { return text; }
	}

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A texture: an image file's size from its PNG header, or a blank placeholder (64 x 64) for an empty file.</summary>
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		internal Texture2D(string file)
		{
			width = 64;
			height = 64;
			byte[] head = File.ReadAllBytes(file);
			if (head.Length >= 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
			{
				width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
				height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
			}
		}

		public void Apply() { }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	/// <summary>A sound: the length of a PCM wave file, 0 for a blank placeholder.</summary>
	public partial class AudioClip : Object
	{
		private readonly float _Length;

		internal AudioClip(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			if (data.Length > 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
			{
				int byteRate = BitConverter.ToInt32(data, 28);
				if (byteRate > 0) _Length = (data.Length - 44) / (float)byteRate;
			}
		}

		public float length { get { return _Length; } }
	}

	public partial class Font : Object
	{
	}
}
