/*
 * When clicked, sets the named ActionConfirm_Root to the configured state; initialization waits
 * until that root is resolved, so the click handler has it.
 */
using System.Collections;
using UnityEngine;

namespace TordeRel
{
    public class ActionConfirmStateButton : Button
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

        protected override void OnClicked()
        {
            _root.Set(_state);
        }
    }
}
