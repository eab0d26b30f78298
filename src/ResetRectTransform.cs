/*
 * Stretches its RectTransform to fill the parent, with no offset and no rotation. This runs when
 * the component is added or reset in the editor, and at Start, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class ResetRectTransform : MonoBehaviour
{
    private void Start ()
    {
        Reset();
    }

    private void Reset ()
    {
        var transf = GetComponent<RectTransform>();
        transf.anchorMin = Vector2.zero;
        transf.anchorMax = Vector2.one;
        transf.anchoredPosition = Vector2.zero;
        transf.localPosition = Vector2.zero;
        transf.localRotation = Quaternion.identity;
        transf.sizeDelta = Vector2.zero;
    }
}
