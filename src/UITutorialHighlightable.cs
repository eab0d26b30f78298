/*
 * Tutorial highlight for a UI element, registered under its configured name or under the game
 * object's name when left at Auto. Once the GUI camera service is ready, AwakeEx fills in a zero
 * size from the RectTransform. It also adds the element's projected screen position to center, so
 * the Inspector value acts as an offset. GetArea returns these stored values, so moving the
 * element later does not change them.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class UITutorialHighlightable : TutorialHighlightable
{
    private const string AutoName = "Auto";
    private Camera guiCamera;
    public TutorialHighlight.ArrowDirections arrowDirection;
    public string highlightName = AutoName;
    public Vector2 center = Vector2.zero;
    public Vector2 size = Vector2.zero;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out guiCamera));
        if(highlightName == AutoName) {
            highlightName = gameObject.name;
        }
        RectTransform rectTransform = GetComponent<RectTransform>();
        if(size == Vector2.zero && rectTransform != null) {
            size = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
        }
        // For example, a center of (0, 20) and an element projecting to (300, 200) give a stored
        // center of (300, 220).
        center += RectTransformUtility.WorldToScreenPoint(guiCamera, rectTransform.position);
    }
    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        Set(highlightName);
    }

    public override void GetArea(out Vector2 center, out Vector2 size, out Vector2 arrowFocusSize)
    {
        center = this.center;
        size = this.size;
        arrowFocusSize = Vector2.zero;
    }
    
    public override TutorialHighlight.ArrowDirections GetArrowDirection()
    {
        return arrowDirection;
    }
}
