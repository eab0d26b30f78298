/*
 * Quits the application when the button is clicked.
 */
using UnityEngine;

public class ExitButton : Button
{
	protected override void OnClicked()
	{
		Application.Quit();
	}
}
