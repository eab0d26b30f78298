using UnityEngine;
using System.Collections;

namespace TordeRel
{
    /// <summary>
    /// Sets the named root's state when pressed; the release is ignored.
    /// </summary>
    public class ActionConfirm_Set_OnPress : InitializationBehaviour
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

        void OnPress(bool isDown)
        {
            // Reacts only on press down, so press and release do not set the state twice.
            if (isDown)
                _root.Set(_state);
        }
    }
}
