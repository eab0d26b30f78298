/*
 * Lets the Escape key press this button, but only when the button is the topmost UI element at its
 * own screen position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackButton : InitializationBehaviour
{
	private Camera guiCamera;
	private UnityEngine.UI.Button button;

	protected override IEnumerable AwakeEx()
	{
		button = GetComponent<UnityEngine.UI.Button>();
		return WaitAll( base.AwakeEx(),
									  GetService( out guiCamera ) );
	}

  void Update()
  {
    if ( Input.GetKeyDown( KeyCode.Escape ) ) {
      EventSystem eventSystem = EventSystem.current;
			var pointerEvent = new PointerEventData( eventSystem);
			// The button's world position is projected through the GUI camera, so the raycast
			// tests the spot where the button is drawn.
			pointerEvent.position = guiCamera.WorldToScreenPoint(this.transform.position);
      var list = new List<RaycastResult>();
      EventSystem.current.RaycastAll( pointerEvent, list );
      if ( list.Count > 0 ) {
        GameObject go = list[0].gameObject;
        // A hit on a child object also counts when that child's nearest BackButton ancestor is
        // this one.
        if ( go == this.gameObject || go.GetComponentInParent<BackButton>() == this ) 
				{
          button.OnPointerClick( pointerEvent );
        }
      }
    }
  }
}
