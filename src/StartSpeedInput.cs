using UnityEngine;
using UnityEngine.UI;

public class StartSpeedInput : SingletonMonoBehaviour<StartSpeedInput> 
{
	/// <summary>
	/// Hidden in the inspector. This value is written at runtime, from the start-speed slider on this object.
	/// </summary>
	[HideInInspector] public float throttleValue;

	void Update()
	{
		throttleValue = GetComponent<Slider>().value;
	}
}
