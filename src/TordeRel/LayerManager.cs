/*
 * Keeps a named state string for each layer defined in the inspector and lets other components set
 * and query it. Outside the editor each layer starts from its build start state, while in the
 * editor the saved state is kept. Lookups go through a dictionary keyed by layer name and built
 * once at awake. Changing a state to a different value calls SetChanged; setting the same value
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel
{
    public class LayerManager : InitializationBehaviour
    {
        [Serializable]
        private class LayerDefinition
        {
            public string name  = string.Empty;
            public string state = string.Empty;
            public string buildStartState = string.Empty;
        }

        [SerializeField]
        private LayerDefinition[] layerDefinitions;

        private Dictionary<string, LayerDefinition> layerLookUp;

        protected override IEnumerable AwakeEx()
        {
            // Note:
            // In the editor the state of the layers will be saved.
            // To make testing easier we consider it an editor feature.
            if(!Application.isEditor)
            {
                foreach(var layerDefinition in layerDefinitions)
                {
                    layerDefinition.state = layerDefinition.buildStartState;
                }
            }

            // ToDictionary throws on duplicate keys, so each layer name must be unique.
            layerLookUp = layerDefinitions.ToDictionary(x => x.name, x => x);

            return base.AwakeEx();
        }

        public void Set(string layerName, string state)
        {
            // Unknown layer names are only warned about: Set changes nothing and IsSet returns
            // false.
            if(!layerLookUp.ContainsKey(layerName))
            {
                Debug.LogWarning("Undefined layer " + StringHelper.Quoted(layerName));
                return;
            }

            var layerDefinition = layerLookUp[layerName];

            if(layerDefinition.state != state)
            {
                layerDefinition.state = state;
                SetChanged();
            }
        }

        public bool IsSet(string layerName, string state)
        {
            if(!layerLookUp.ContainsKey(layerName))
            {
                Debug.LogWarning("Undefined layer " + StringHelper.Quoted(layerName));
                return false;
            }

            var layerDefinition = layerLookUp[layerName];

            return layerDefinition.state == state;
        }
    }
}
