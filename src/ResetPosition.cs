using UnityEngine;

public class ResetPosition : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Pressing R reloads the current scene, which throws away all runtime state.
        if (Input.GetKeyDown("r"))
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
	}
}
