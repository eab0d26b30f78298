using System.Collections;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Sets the named root's state when a drag passes over this object.
    /// </summary>
    public class ActionConfirm_Set_OnDragOver : InitializationBehaviour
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
            // before OnDragOver uses it.
            return WaitAll(base.AwakeEx(), GetService(out _root, _rootName));
        }

        void OnDragOver()
        {
            _root.Set(_state);
        }
    }
}
