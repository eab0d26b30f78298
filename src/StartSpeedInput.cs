using UnityEngine;
using UnityEngine.UI;

public class StartSpeedInput : SingletonMonoBehaviour<StartSpeedInput> 
{
	/// <summary>
	/// Hidden in the inspector. This value is written at runtime.
	/// </summary>
	[HideInInspector] public float throttleValue;
}
