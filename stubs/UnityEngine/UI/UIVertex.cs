// Stand-in for the Unity engine: a vertex of UI geometry.
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;
		public Vector4 tangent;

		public static UIVertex simpleVert = new UIVertex
		{
			position = Vector3.zero,
			normal = Vector3.back,
			tangent = new Vector4(1.0f, 0.0f, 0.0f, -1.0f),
			color = new Color32(255, 255, 255, 255),
			uv0 = Vector2.zero,
			uv1 = Vector2.zero
		};
	}
}
