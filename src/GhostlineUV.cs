/*
 * Draws a two-point line whose texture scrolls over time and repeats in proportion to the line's
 * length. Set moves both line ends and the child End marker, then rescales the texture. Update
 * shifts the texture offset every frame.
 */
using UnityEngine;

public class GhostlineUV : MonoBehaviour
{
    public float speed = 1;
    public float textureScaleFactor = 1;

    LineRenderer _line;
    Transform _end;
    // Use this for initialization
    void Awake()
    {
        _line = GetComponent<LineRenderer>();
        // Awake expects a child named End; Set and SetTextureScale depend on it.
        _end = transform.FindChild("End");

        UpdateTextureOffset();
    }

    void SetTextureScale()
    {
        var textureScale = _line.material.mainTextureScale;
        // One texture repeat covers 2 × textureScaleFactor units. For example, ends 4 units apart
        // with a factor of 1 give a scale x of 4 / 2 / 1 = 2.
        textureScale.x = Vector3.Distance(transform.position, _end.position) / 2 / textureScaleFactor;
        _line.material.mainTextureScale = textureScale;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTextureOffset();
    }

    void UpdateTextureOffset()
    {
        // The % 1 keeps the offset in [0, 1). realtimeSinceStartup is unaffected by
        // Time.timeScale, so the scroll continues while the game is paused.
        _line.material.mainTextureOffset = new Vector2(Time.realtimeSinceStartup * speed % 1, 0);
    }

    public void Set(Vector3 start, Vector3 end)
    {
        float correctiveZOffset = 0.125f; // hardcoded corrective z offset for ghost lines along the X axis
        start.z += correctiveZOffset;
        end.z += correctiveZOffset;

        _line.SetPosition(0, start);
        _line.SetPosition(1, end);
        transform.position = start;
        _end.transform.position = end;

        SetTextureScale();
    }
}
