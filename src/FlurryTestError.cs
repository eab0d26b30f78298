/*
 * Shows the elapsed game time and a button that writes an error through Debug.LogError when
 * clicked.
 */
using UnityEngine;

public class FlurryTestError : MonoBehaviour
{
    void OnGUI()
    {
        GUI.Label(new Rect(10.0f, 10.0f, 100, 30), string.Format("T:{0}", Time.time));

        if(GUI.Button(new Rect(10.0f, 100.0f, 200, 100), "LogError"))
        {
            Debug.LogError("Flurry TestError");
        }
    }
}
