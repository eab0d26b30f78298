/*
 * Shows the scrollbar only when the content is taller than its container; equal heights hide it. A
 * dimension change only sets a flag, and the comparison runs once in the next LateUpdate, so
 * several changes in one frame cost a single check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

    public class VerticalScrollbarVisibility : UIBehaviour
    {
        [SerializeField]
        private GameObject scrollbar;
        [SerializeField]
        private RectTransform container;
        [SerializeField]
        private RectTransform content;

        private bool needsUpdate = false;

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            needsUpdate = true;
        }

        private void LateUpdate()
        {
            if (needsUpdate)
            {
                scrollbar.SetActive(container.rect.size.y < content.rect.size.y);
                needsUpdate = false;
            }
        }
    }
