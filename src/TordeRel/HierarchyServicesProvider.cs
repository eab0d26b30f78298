using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Makes the services in its GameObject's whole hierarchy available to every behaviour.
    /// </summary>
    public class HierarchyServicesProvider : MonoBehaviour
    {
        private static readonly List<HierarchyServicesProvider> providers = new List<HierarchyServicesProvider>();

        /// <summary>
        /// The living providers in the order they woke.
        /// </summary>
        internal static IEnumerable<HierarchyServicesProvider> registered
        {
            get
            {
                providers.RemoveAll(p => p == null);
                return providers.ToArray();
            }
        }

        private void Awake()
        {
            if (!providers.Contains(this))
            {
                providers.Add(this);
            }
        }

        private void OnDestroy()
        {
            providers.Remove(this);
        }
    }
}
