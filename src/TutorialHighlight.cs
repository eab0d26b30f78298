/*
 * Holds the shared highlight state. Tutorial calls Set or Disable, and each call stores the values
 * and signals a change that TutorialHighlightView picks up to redraw. It starts disabled when it
 * wakes.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TutorialHighlight : InitializationBehaviour
{
  public enum ArrowDirections
  {
    Auto,
    Left,
    Right,
    Top,
    Bottom
  }

  public bool isHighlightEnabled { get; private set; }
  public Vector2 center { get; private set; }
  public Vector2 size { get; private set; }
  public Vector2 arrowFocusSize { get; private set; }
  public bool blockInput { get; private set; }
  public bool showArrow { get; private set; }
  public ArrowDirections arrowDirection { get; private set; }

  protected override IEnumerable AwakeEx()
  {
    this.isHighlightEnabled = false;
    return base.AwakeEx();
  }

  public void Disable()
  {
    this.isHighlightEnabled = false;
    SetChanged();
  }

  /// <summary>
  /// center is in screen pixels, since the view converts it with ScreenToWorldPoint; a zero
  /// arrowFocusSize makes the view aim the arrows at the full area.
  /// </summary>
  public void Set(Vector2 center, Vector2 size, Vector2 arrowFocusSize, bool blockInput, bool showArrow, ArrowDirections arrowDirection)
  {
    this.isHighlightEnabled = true;
    this.center = center;
    this.size = size;
    this.arrowFocusSize = arrowFocusSize;
    this.blockInput = blockInput;
    this.showArrow = showArrow;
    this.arrowDirection = arrowDirection;
    SetChanged();
  }
}
