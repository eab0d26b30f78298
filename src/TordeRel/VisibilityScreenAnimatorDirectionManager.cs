using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Service naming the directions whose clips AnimationVisibilityAnimator2 uses for the next
    /// show (InDirection) and hide (OutDirection).
    /// </summary>
    public class VisibilityScreenAnimatorDirectionManager : InitializationBehaviour
    {
        [SerializeField]
        private string inDirection = string.Empty;

        [SerializeField]
        private string outDirection = string.Empty;

        public string InDirection
        {
            get { return inDirection; }
        }

        public string OutDirection
        {
            get { return outDirection; }
        }
    }
}
