/*
 * Tutorial highlight for an object in the world, registered under its configured name or under the
 * game object's name when left at Auto. AwakeEx keeps center as an offset and takes Camera.main.
 * GetArea projects the object's current position on every call, so the highlight follows the
 * object. A zero arrowFocusSize falls back to size.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public class WorldTutorialHighlightable : TutorialHighlightable
{
	private const string AutoName = "Auto";
	private Camera worldCamera;
	[SerializeField] private TutorialHighlight.ArrowDirections arrowDirection;
	private Vector2 offset;
	[SerializeField] private string highlightName = AutoName;
	[SerializeField] private Vector2 center = Vector2.zero;
	[SerializeField] private Vector2 size = Vector2.zero;
	[SerializeField, Tooltip("If (0, 0) the size is used instead")] private Vector2 arrowFocusSize = Vector2.zero;

	protected override IEnumerable AwakeEx()
	{
		// Fallback name if auto is specified
		if( highlightName == AutoName ) {
			highlightName = gameObject.name;
		}
		offset = center;
		worldCamera = Camera.main;

		return base.AwakeEx();
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		Set(highlightName);
	}

	public override void GetArea(out Vector2 center, out Vector2 size, out Vector2 arrowFocusSize)
	{
		arrowFocusSize = this.arrowFocusSize;
		if( this.arrowFocusSize == Vector2.zero ) {
			arrowFocusSize = this.size;
		}
		// For example, an offset of (10, 0) and an object projecting to (200, 300) give a center
		// of (210, 300).
		center = offset + RectTransformUtility.WorldToScreenPoint(worldCamera, transform.position);
		size = this.size;
	}

	public override TutorialHighlight.ArrowDirections GetArrowDirection()
    {
        return arrowDirection;
    }
}
