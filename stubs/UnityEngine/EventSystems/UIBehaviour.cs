// Stand-in for the Unity engine: base class of the UI components.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The Unity messages are virtual here, so that subclasses override them and call base.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}
	}
}
