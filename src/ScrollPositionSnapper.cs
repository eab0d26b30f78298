/*
 * Snaps a ScrollRect to the nearest child package after a drag ends, and keeps the horizontal
 * position inside a configured range. Starting a drag stops any running snap, ending a drag starts
 * SnapScrolling, and disabling the component stops it. Snapping spaces the packages evenly over
 * 0..1. The clamp range and FocusOnPackage instead use scrollPositionOffset and
 * scrollPositionWidth divided by the child count. FocusOnPackage only stores a position, so
 * JumpToPackage must be called afterwards to apply it.
 */
using System.Collections;

using TordeRel;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollPositionSnapper : InitializationBehaviour, IBeginDragHandler, IEndDragHandler
{
    [HideInInspector]
    public ScrollDirections scrollDirection = ScrollDirections.Horizontal;

    private ScrollRect scrollRect;
    [HideInInspector]
    public float snapSpeed = 0.25f;
    public float scrollPositionOffset = -0.25f;
    public float scrollPositionWidth = 1.75f;
    private float smoothVelocity;
    [SerializeField]
    private Transform contentTransform;
    /// <summary>
    /// Every child of contentTransform counts as one package.
    /// </summary>
    private int packageCount
    {
        get
        {
            return contentTransform.childCount;
        }
    }
    private float minScrollPosition
    {
        get
        {
            return scrollPositionOffset;
        }
    }
    private float packageWidth
    {
        get
        {
            return scrollPositionWidth / packageCount;
        }
    }
    /// <summary>
    /// Example: an offset of -0.25, a width of 1.75 and four children give a packageWidth of 0.4375
    /// and a maximum of -0.25 + 3 × 0.4375 = 1.0625.
    /// </summary>
    private float maxScrollPosition
    {
        get
        {
            return minScrollPosition + (packageCount - 1) * packageWidth;
        }
    }
    public enum ScrollDirections
    {
        Horizontal,
        Vertical
    }

    protected override IEnumerable AwakeEx()
    {
        scrollRect = GetComponent<ScrollRect>();
        return base.AwakeEx();
    }
    protected override void OnEnableEx()
    {
        base.OnEnableEx();
    }
    protected override void OnDisableEx()
    {
        base.OnDisableEx();
        StopAllCoroutines();
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A user drag cancels any running snap, so the two don't fight over the position.
        StopAllCoroutines();
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        StartCoroutine(SnapScrolling());
    }
    private void Update()
    {
        // An empty list has no range to clamp to.
        if (packageCount == 0) {
            return;
        }
        // Only the horizontal position is clamped, whatever scrollDirection is set to.
        if (scrollRect.horizontalNormalizedPosition < minScrollPosition) {
            scrollRect.horizontalNormalizedPosition = minScrollPosition;
        }
        if (scrollRect.horizontalNormalizedPosition > maxScrollPosition) {
            scrollRect.horizontalNormalizedPosition = maxScrollPosition;
        }
    }
    /// <summary>
    /// Packages sit at i/(count−1). Example with four children: 0.4 lies about 0.067 from package 1
    /// at 0.333, so index 1 is returned. A position more than 1 away from every package keeps index
    /// 0, because distance starts at 1.
    /// </summary>
    private int NormalizedPositionToNearestPackageIndex(float position)
    {
        int nearestIndex = 0;
        float packagePosition = 1f / (packageCount - 1);
        float distance = 1f;
        for (int i = 0; i < packageCount; i++) {
            float nextDistance = Mathf.Abs(i * packagePosition - position);
            if (nextDistance < distance) {
                distance = nextDistance;
                nearestIndex = i;
            }
        }
        return nearestIndex;
    }
    private float PackageIndexToNormalizedPosition(int index)
    {
        return index / (float)(packageCount - 1);
    }
    IEnumerable SnapScrolling()
    {
        float currentPos = scrollRect.horizontalNormalizedPosition;
        if (scrollDirection == ScrollDirections.Vertical) {
            currentPos = scrollRect.verticalNormalizedPosition;
        }
        // Resetting the velocity keeps a previous snap's speed from carrying into this one.
        smoothVelocity = 0;
        int index = NormalizedPositionToNearestPackageIndex(currentPos);
        float targetPos = PackageIndexToNormalizedPosition(index);
        // Each frame, SmoothDamp moves closer to the target using snapSpeed as the smoothing time.
        // The loop runs until the position equals the target.
        while (currentPos != targetPos) {
            currentPos = Mathf.SmoothDamp(currentPos, targetPos, ref smoothVelocity, snapSpeed);
            if (scrollDirection == ScrollDirections.Horizontal) {
                scrollRect.horizontalNormalizedPosition = currentPos;
            }
            else {
                scrollRect.verticalNormalizedPosition = currentPos;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    private float _scrollPos;
    public void FocusOnPackage(int index)
    {
        // Example: with the values above, index 2 stores -0.25 + 1 × 0.4375 = 0.1875. Nothing
        // moves until JumpToPackage runs.
        _scrollPos = minScrollPosition + (index - 1) * packageWidth;
    }
    public void JumpToPackage()
    {
        scrollRect.horizontalNormalizedPosition = _scrollPos;
    }
}
