/*
 * Sets the named ActionConfirm_Root to the configured state as soon as the pointer goes down on
 * this object, not on release or click. Initialization waits until the root service is resolved,
 * so _root is set before OnPointerDown uses it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace TordeRel
{
    public class ActionConfirm_Set_OnPress : InitializationBehaviour, IPointerDownHandler
    {
        [SerializeField]
        ActionConfirmState _state;

        [Injected]
        ActionConfirm_Root _root;
        [SerializeField]
        string _rootName = string.Empty;

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(base.AwakeEx(), GetService(out _root, _rootName));
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _root.Set(_state);
        }
    }
}
