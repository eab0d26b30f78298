using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TordeRel
{
    /// <summary>
    /// Sets the named root's state when the pointer, or a drag, enters this object.
    /// </summary>
    public class ActionConfirm_Set_OnDragOver : InitializationBehaviour, IPointerEnterHandler
    {
        [SerializeField]
        ActionConfirmState _state;

        [Injected]
        ActionConfirm_Root _root;
        [SerializeField]
        string _rootName = string.Empty;

        protected override IEnumerable AwakeEx()
        {
            // Initialization waits until the root service has been resolved, so _root is set
            // before OnPointerEnter uses it.
            return WaitAll(base.AwakeEx(), GetService(out _root, _rootName));
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _root.Set(_state);
        }
    }
}
