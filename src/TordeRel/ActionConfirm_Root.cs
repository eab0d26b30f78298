/*
 * Holds the shared ActionConfirmState and puts it back to the configured initial state each time
 * the component is enabled.
 */
using UnityEngine;

namespace TordeRel
{
    public class ActionConfirm_Root : RootBinding<ActionConfirmState>
    {
        [SerializeField]
        ActionConfirmState initialState;

        protected override void OnEnableEx()
        {
            base.OnEnableEx();

            Set(initialState);
        }
    }
}
