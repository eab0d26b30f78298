// Stand-in for the Unity engine: layer names and masks.
namespace UnityEngine
{
	/// <summary>A bit mask of layers. Layer names are Unity's built-in ones plus those the host defines (Host.DefineLayer).</summary>
	public struct LayerMask
	{
		internal static readonly string[] layerNames = new string[32];

		static LayerMask()
		{
			Reset();
		}

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask result;
			result.mask = intVal;
			return result;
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

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < layerNames.Length ? layerNames[layer] ?? "" : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int result = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
				{
					result |= 1 << layer;
				}
			}
			return result;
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
