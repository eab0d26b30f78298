// Stand-in for Unity's standard assets water: the water plane's settings and its wave displacement
// component. Nothing is rendered.
using UnityEngine;

public enum WaterQuality
{
	None,
	Medium,
	High
}

public class WaterBase : MonoBehaviour
{
	public WaterQuality waterQuality = WaterQuality.High;
	public bool edgeBlend = true;
}

public class GerstnerDisplace : MonoBehaviour
{
}
