// Stand-in for the Unity engine: materials as property dictionaries, shaders, textures and sprites.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode
	{
		Bilinear = 1
	}

	public enum RenderTextureFormat
	{
		Default = 7
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly HashSet<string> keywords = new HashSet<string>();

		/// <summary>The one shader of that name; every name is known.</summary>
		public static Shader Find(string name)
		{
			// Any name yields a shader, made on first request and reused after, while Unity's
			// Shader.Find returns null for an unknown name.
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				shaders[name] = shader;
			}
			return shader;
		}

		public static void EnableKeyword(string keyword)
		{
			keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}
	}

	/// <summary>Properties live in dictionaries by name.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
			textureScales = new Dictionary<string, Vector2>(source.textureScales);
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		/// <summary>White until set, as Unity's default colour property.</summary>
		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : new Color(1f, 1f, 1f, 1f);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			textureOffsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 value;
			return textureOffsets.TryGetValue(propertyName, out value) ? value : new Vector2(0f, 0f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			textureScales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 value;
			return textureScales.TryGetValue(propertyName, out value) ? value : new Vector2(1f, 1f);
		}
	}

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>Render targets hold their size and format; nothing is drawn into them.</summary>
	public class RenderTexture : Texture
	{
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			// The depth argument is dropped, while Unity keeps it as the texture's depth.
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			// Always a new texture, and ReleaseTemporary does nothing, while Unity pools released
			// temporaries and hands them out again.
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Sprite : Object
	{
	}
}
