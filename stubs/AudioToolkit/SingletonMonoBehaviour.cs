// Stand-in for the third-party audio toolkit plug-in: its singleton base, which the game's own singletons use too.
using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance, registered in Awake and cleared when it is destroyed.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	public static bool DoesInstanceExist()
	{
		MonoBehaviour current = instance;
		return current != null;
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(instance, this))
		{
			instance = null;
		}
	}
}
