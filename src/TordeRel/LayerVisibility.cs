/*
 * Shows its object only while the given layer is in the given state, asking the layer manager
 * every frame. A state left at Auto uses this game object's name instead.
 */
using System.Collections;
using UnityEngine;

namespace TordeRel
{
    public class LayerVisibility : Visibility
    {
        private const string autoState = "Auto";

        [SerializeField]
        private string layer = string.Empty;

        [SerializeField]
        private string state = autoState;

        private LayerManager layerManager;


        protected override IEnumerable AwakeEx()
        {
            if(state == autoState)
            {
                state = gameObject.name;
            }

            return WaitAll(base.AwakeEx(), this.GetService<LayerManager>(out layerManager));
        }

        private void Update()
        {
            SetVisible(layerManager.IsSet(layer, state));
        }
    }
}
