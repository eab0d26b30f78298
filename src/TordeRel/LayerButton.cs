/*
 * A button that, on click, sets the configured layer in the layer manager to the configured state,
 * unless this component is disabled; an unknown layer name only logs a warning.
 */
using System.Collections;
using UnityEngine;

namespace TordeRel
{
    public class LayerButton : Button
    {
        private LayerManager layerManager;

        [SerializeField]
        private string layer = string.Empty;

        [SerializeField]
        private string state = string.Empty;


        protected override IEnumerable AwakeEx()
        {
            return WaitAll(base.AwakeEx(), this.GetService<LayerManager>(out layerManager));
        }

        protected override void OnClicked()
        {
            if(!enabled)
            {
                return;
            }

            layerManager.Set(layer, state);
        }
    }
}
