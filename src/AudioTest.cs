/*
 * Draws two immediate-mode buttons each GUI pass; clicking one asks AudioController to play the
 * named sound.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour {

	void OnGUI () {
        if(GUI.Button(new Rect(10.0f, 10.0f, 100, 30), "play1"))
        {
            AudioController.Play("BuildLink");
        }

        if(GUI.Button(new Rect(10.0f, 50.0f, 100, 30), "play2"))
        {
            AudioController.Play("BuildError");
        }
	}
}
