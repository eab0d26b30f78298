/*
 * Keeps whether a property group is shown expanded, defaulting to expanded, with each instance
 * caching its value after the first read and sharing it through a static dictionary keyed by Id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrefabEvolution {
    [Serializable]
    public class ExposedPropertyGroup : BaseExposedData {
        /// <summary>
        /// Static, so it is shared by every group and isn't serialized with them.
        /// </summary>
        public static Dictionary<int, bool> expandedDict = new Dictionary<int, bool>();
        private bool expanded = true;
        private bool expandedLoaded;

        public bool Expanded {
            get {
                if (!expandedLoaded) {
                    // When the Id has no entry, the group keeps reading as expanded.
                    expanded = !expandedDict.ContainsKey(Id) || expandedDict[Id];
                    expandedLoaded = true;
                }

                return expanded;
            }
            set {
                // An unchanged value returns early; otherwise the dictionary entry and the cache
                // are both updated.
                if (value == Expanded) return;

                if (!expandedDict.ContainsKey(Id))
                    expandedDict.Add(Id, true);
                expandedDict[Id] = value;
                expanded = value;
            }
        }
    }
}
