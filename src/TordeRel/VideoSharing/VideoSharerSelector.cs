/*
 * Base for components that pick the sharer VideoSharer delegates to.
 */
using UnityEngine;

namespace TordeRel.VideoSharing
{
    public abstract class VideoSharerSelector : MonoBehaviour
    {
        public abstract IVideoSharer GetVideoSharer();
    }
}
