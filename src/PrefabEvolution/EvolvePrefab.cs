using UnityEngine;

namespace PrefabEvolution {
    [AddComponentMenu("")]
    public class EvolvePrefab : PEPrefabScript {
        void Awake() {
            // Application.isEditor is also true in editor play mode, so the link data is only
            // stripped in builds.
            if (Application.isEditor)
                return;

            //remove internal data
            Links = null; //remove links
            Modifications = null; //modifications
        }

        //hides/shows internal objects that should not be visible at normal game
        [ContextMenu("HideInternals")]
        void HideInternals() {
            SetHideInternalObjects(true);
        }

        //hides/shows internal objects that should not be visible at normal game
        [ContextMenu("ShowInternals")]
        void ShowInternals() {
            SetHideInternalObjects(false);
        }
    }
}
