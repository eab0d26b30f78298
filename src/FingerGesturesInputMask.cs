/*
 * Tells touch input whether a screen position is covered by UI by raycasting through the current
 * EventSystem. It reuses one PointerEventData and one result list across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class FingerGesturesInputMask : TordeRel.InitializationBehaviour 
{
	private PointerEventData pointerEventData;
	private List<RaycastResult> raycastResults;
	
	public bool IsPointerBlockedByGui(Vector2 screenPixelPos)
	{
		if (pointerEventData == null)
			pointerEventData = new PointerEventData(EventSystem.current);
		else
			pointerEventData.Reset();
		
		if(raycastResults == null)
			raycastResults = new List<RaycastResult>();
		
		pointerEventData.position = screenPixelPos;
		EventSystem.current.RaycastAll(pointerEventData, raycastResults);

		// The position counts as blocked only when more than one hit remains after excluding
		// objects tagged "DoNotMaskInput".
		if(raycastResults.Count > 1)
		{
			if (raycastResults.Where(x => x.gameObject.tag != "DoNotMaskInput").Count() > 1)
				return true;
		}
		
		return false;
	}
}
