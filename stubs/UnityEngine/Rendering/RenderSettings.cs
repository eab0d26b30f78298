// Stand-in for the Unity engine: global render state, blits and gizmos (nothing is drawn).
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	/// <summary>
	/// Both blits do nothing in this stub, unlike Unity, which renders source into dest.
	/// </summary>
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true)
		{
		}
	}
}
