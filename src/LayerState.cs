/// <summary>
/// Layer state.
/// </summary>
[System.Serializable]
public class LayerState
{
	/// <summary>
	/// Pairs a layer name with a state name. It is serializable so it can be set in the inspector.
	/// </summary>
	public string layer;
	public string state;
}
