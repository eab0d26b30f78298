/*
 * Draws the tutorial highlight from TutorialHighlight's state, once after its services are ready
 * and again on every later change. Showing the highlight activates every child, places four edge
 * blockers and four arrows around the center, and sizes or hides the center blocker. It then picks
 * at most one arrow and moves the whole view to the highlight's screen position. Hiding it
 * deactivates every child.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TutorialHighlightView : InitializationBehaviour
{
  public RectTransform centerBlocker;
  public RectTransform topBlocker;
  public RectTransform bottomBlocker;
  public RectTransform leftBlocker;
  public RectTransform rightBlocker;

  public RectTransform rightArrow;
  public RectTransform leftArrow;
  public RectTransform topArrow;
  public RectTransform bottomArrow;

  private TutorialHighlight tutorialHighlight;
  private Camera guiCamera;

  protected override IEnumerable AwakeEx()
  {
    yield return WaitAll(
      base.AwakeEx(),
      GetService(out this.guiCamera),
      GetService(out this.tutorialHighlight));

    // The state may have been set before this view woke, so it is applied here as well as on later
    // changes.
    if (this.tutorialHighlight.isHighlightEnabled)
    {
      Set(this.tutorialHighlight.center, this.tutorialHighlight.size, this.tutorialHighlight.arrowFocusSize,
        this.tutorialHighlight.blockInput, this.tutorialHighlight.showArrow, this.tutorialHighlight.arrowDirection);
    }
    else
    {
      Disable();
    }
  }

  private void Disable()
  {
    foreach (Transform child in this.transform)
    {
      child.gameObject.SetActive(false);
    }
  }

  private void Set(Vector2 center, Vector2 size, Vector2 arrowFocusSize, bool blockInput, bool showArrow, TutorialHighlight.ArrowDirections arrowDirection)
  {
    foreach (Transform child in this.transform)
    {
      child.gameObject.SetActive(true);
    }

    // With no separate focus size, the arrows point at the edges of the whole area.
    if (arrowFocusSize == Vector2.zero)
    {
      arrowFocusSize = size;
    }

    // Blockers sit half the size out from the center. For a size of 200 by 100, the top and bottom
    // ones go to y 50 and -50, and the right and left ones to x 100 and -100.
    topBlocker.localPosition = new Vector3(0, size.y / 2, 0);
    bottomBlocker.localPosition = new Vector3(0, -size.y / 2, 0);
    rightBlocker.localPosition = new Vector3(size.x / 2, 0, 0);
    leftBlocker.localPosition = new Vector3(-size.x / 2, 0, 0);

    topArrow.localPosition = new Vector3(0, arrowFocusSize.y / 2, 0);
    bottomArrow.localPosition = new Vector3(0, -arrowFocusSize.y / 2, 0);
    rightArrow.localPosition = new Vector3(arrowFocusSize.x / 2, 0, 0);
    leftArrow.localPosition = new Vector3(-arrowFocusSize.x / 2, 0, 0);

    // The center blocker covers the area only when input there is to be blocked.
    if (!blockInput)
    {
      centerBlocker.gameObject.SetActive(false);
    }
    else
    {
      centerBlocker.sizeDelta = size;
    }

    if (showArrow)
    {
      if (arrowDirection == TutorialHighlight.ArrowDirections.Auto)
      {
        // Auto picks the arrow by screen half. On a 1920-pixel-wide screen the half is 960, so a
        // center at x 1200 shows leftArrow and one at x 500 shows rightArrow.
        if (center.x > Screen.width / 2)
        {
          leftArrow.gameObject.SetActive(true);
          rightArrow.gameObject.SetActive(false);
          topArrow.gameObject.SetActive(false);
          bottomArrow.gameObject.SetActive(false);
        }
        else
        {
          leftArrow.gameObject.SetActive(false);
          rightArrow.gameObject.SetActive(true);
          topArrow.gameObject.SetActive(false);
          bottomArrow.gameObject.SetActive(false);
        }
      }
      else if (arrowDirection == TutorialHighlight.ArrowDirections.Left)
      {
        leftArrow.gameObject.SetActive(true);
        rightArrow.gameObject.SetActive(false);
        topArrow.gameObject.SetActive(false);
        bottomArrow.gameObject.SetActive(false);
      }
      else if (arrowDirection == TutorialHighlight.ArrowDirections.Top)
      {
        leftArrow.gameObject.SetActive(false);
        rightArrow.gameObject.SetActive(false);
        topArrow.gameObject.SetActive(true);
        bottomArrow.gameObject.SetActive(false);
      }
      else if (arrowDirection == TutorialHighlight.ArrowDirections.Bottom)
      {
        leftArrow.gameObject.SetActive(false);
        rightArrow.gameObject.SetActive(false);
        topArrow.gameObject.SetActive(false);
        bottomArrow.gameObject.SetActive(true);
      }
      else
      {
        // Right, and any other value, shows rightArrow.
        leftArrow.gameObject.SetActive(false);
        rightArrow.gameObject.SetActive(true);
        topArrow.gameObject.SetActive(false);
        bottomArrow.gameObject.SetActive(false);
      }
    }
    else
    {
      leftArrow.gameObject.SetActive(false);
      rightArrow.gameObject.SetActive(false);
      topArrow.gameObject.SetActive(false);
      bottomArrow.gameObject.SetActive(false);
    }

    // The children are placed relative to this transform, so moving it to the world point under
    // the screen-space center moves the whole highlight.
    this.transform.position = this.guiCamera.ScreenToWorldPoint(center);
  }

  protected override void OnServiceChanged()
  {
    base.OnServiceChanged();

    // Redraws only when TutorialHighlight has signalled a change.
    if (HasChanged(this.tutorialHighlight))
    {
      if (this.tutorialHighlight.isHighlightEnabled)
      {
        Set(this.tutorialHighlight.center, this.tutorialHighlight.size, this.tutorialHighlight.arrowFocusSize,
          this.tutorialHighlight.blockInput, this.tutorialHighlight.showArrow, this.tutorialHighlight.arrowDirection);
      }
      else
      {
        Disable();
      }
    }
  }
}
