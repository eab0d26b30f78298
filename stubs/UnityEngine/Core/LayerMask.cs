// Stand-in for the Unity engine: layer names.
namespace UnityEngine
{
	/// <summary>Layer names: Unity's built-in ones plus those the host defines (Host.DefineLayer).</summary>
	public struct LayerMask
	{
		internal static readonly string[] layerNames = new string[32];

		static LayerMask()
		{
			Reset();
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		internal static void Reset()
		{
			for (int i = 0; i < layerNames.Length; i++)
			{
				layerNames[i] = null;
			}
			layerNames[0] = "Default";
			layerNames[1] = "TransparentFX";
			layerNames[2] = "Ignore Raycast";
			layerNames[4] = "Water";
			layerNames[5] = "UI";
		}
	}
}
