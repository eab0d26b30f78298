/*
 * Base for UI components that toggle a sibling CanvasGroup's interactability and fade it while
 * disabled. SetInteractable relies on AwakeEx having stored the CanvasGroup from the same
 * GameObject.
 */
using System.Collections;

using UnityEngine;

using TordeRel;

public class Interactability : InitializationBehaviour
{
	private CanvasGroup canvasGroup;

	[SerializeField]
	private bool invert;

	[SerializeField, Tooltip("Alpha when not interactable. If interactable the alpha is 1.")]
	private float nonInteractableAlpha = 1.0f;

	protected override IEnumerable AwakeEx()
	{
		canvasGroup = GetComponent<CanvasGroup>();

		return base.AwakeEx();
	}

	protected void SetInteractable(bool isInteractable)
	{
		// XOR with invert flips the meaning: isInteractable true with invert true gives false, so
		// the group is disabled and drawn at nonInteractableAlpha.
		var fullyInteractable = isInteractable ^ invert;
		canvasGroup.interactable = fullyInteractable;
		if (fullyInteractable)
		{
			canvasGroup.alpha = 1.0f;
		}
		else
		{
			// The default of 1 means no fading unless set in the inspector.
			canvasGroup.alpha = nonInteractableAlpha;
		}
	}
}
