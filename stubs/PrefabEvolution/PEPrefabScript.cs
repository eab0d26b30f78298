// Stand-in for the Prefab Evolution editor plug-in: the base of nested prefab scripts and exposed
// property data. Its link and modification data only exist in the editor; here they are plain lists.
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution {
    public class PEPrefabScript : MonoBehaviour {
        public List<Object> Links = new List<Object>();
        public List<Object> Modifications = new List<Object>();

        /// <summary>Whether the editor hides the prefab's internal objects; nothing is drawn here.</summary>
        public bool internalObjectsHidden { get; private set; }

        protected void SetHideInternalObjects(bool hide) {
            internalObjectsHidden = hide;
        }
    }

    public class BaseExposedData {
        public int Id;
    }
}
