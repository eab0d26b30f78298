/*
 * Tints a bridge link either through material parameters or, for batchable links, through
 * per-vertex mesh colors. InitializeValues (or SetFromReplay for replays) stores the link's type,
 * track and batchable flags and picks the matching material from the controller's material set.
 * UpdateShaderParameters then picks a stress, invalid or clear color and sends it down whichever
 * path applies. On the vertex path the green and blue channels carry scaled geometry values, and
 * the mesh is rewritten only when the color has moved enough. The mesh copy is fetched on the
 * first vertex write and destroyed with the component.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class BridgeLinkColor : InitializationBehaviour
{
    /// <summary>
    /// Break factor that the stress color is computed from; 1 or more gives pure red.
    /// </summary>
    [System.NonSerialized]
    public float lastBreakFactorColor = 0.0f;
    /// <summary>
    /// Last color written to the vertices, used to skip mesh writes when nothing visible changed.
    /// </summary>
    private Color currentVertexColor = new Color();
    private Mesh mesh;
    private Color[] vertexColors;
    /// <summary>
    /// Per-vertex values from the controller that replace the blue channel on BridgeUpDown links.
    /// </summary>
    private float[] meshLocalPos;
    public Color color { get; private set; }
    public bool isBatchable { get; private set; }
    public bool isTrack { get; private set; }
    public BridgeLinkType bridgeLinkType { get; private set; }
    private BridgeLink bridgeLink;
    private BridgeController bridgeController;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out bridgeController)
        );

        bridgeLink = GetComponent<BridgeLink>();
    }

    protected override void OnDestroyEx()
    {
        if (mesh != null)
        {
            Destroy(mesh);
            mesh = null;
        }

        base.OnDestroyEx();
    }

    public void UpdateShaderParameters()
    {
        // Stress colors only show on unbroken links while stress display is on; otherwise invalid
        // links turn red, and all others get alpha 0, which means no tint.
        if (bridgeController && bridgeController.GetShowStress() && !bridgeLink.IsBroken())
        {
            color = GetStressColor();
        }
        else if (bridgeLink.isInvalid)
        {
            color = new Color(0.8f, 0.0f, 0.0f, 1.0f);
        }
        else
        {
            color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        }

        if (isBatchable)
        {
            Color newColor = color;
            if (bridgeLinkType == BridgeLinkType.BridgeUpDown)
            {
                // Worked example: a parabola strength of 2.5 gives green 0.5, and a geometryScaleX
                // of 25 gives blue 0.5. For BridgeUpDown, SetVertexAttributeColor later overwrites
                // blue per vertex.
                newColor.g = bridgeLink.ComputeParabolaStrength() * 2.0f / 10.0f;
                newColor.b = bridgeLink.geometryScaleX / 50.0f;
            }
            else
            {
                newColor.b = bridgeLink.textureScaleU / 10.0f;
            }
            color = newColor;

            bool changedColor = false;
            // The mesh is rewritten when red moves by more than 0.05 or, for BridgeUpDown, when
            // green moves by at least one 8-bit step. Blue changes alone never trigger a rewrite.
            if (Mathf.Abs(currentVertexColor.r - color.r) > 0.05)
            {
                changedColor = true;
            }
            if (bridgeLinkType == BridgeLinkType.BridgeUpDown)
            {
                if (Mathf.Abs(currentVertexColor.g - color.g) >= (1.0f / 256))
                {
                    changedColor = true;
                }
            }

            if (changedColor)
            {
                SetVertexAttributeColor(color);
            }
        }
        else
        {
            SetMaterialColor(color);
        }
    }

    /// <summary>
    /// Sets state straight from recorded values instead of reading the BridgeLink. An Invalid type
    /// keeps those values but gets no material or color.
    /// </summary>
    public void SetFromReplay(Color color, bool isBatchable, bool isTrack, BridgeLinkType bridgeLinkType)
    {
        this.isBatchable = isBatchable;
        this.isTrack = isTrack;
        this.color = color;
        this.bridgeLinkType = bridgeLinkType;

        if (bridgeLinkType == BridgeLinkType.Invalid)
            return;

        BridgeLinkMaterialSet materialSet = bridgeController.GetMaterialSet(bridgeLinkType, isTrack);

        if (isBatchable)
            renderer.material = materialSet.VertexColor;
        else
            renderer.material = materialSet.MaterialColor;

        if (isBatchable)
            SetVertexAttributeColor(color);
        else
            SetMaterialColor(color);
    }

    private void SetMaterialColor(Color color)
    {
        Material mat = gameObject.renderer.material;
        if (mat)
        {
            mat.SetColor("_LerpColor", color);
            // Alpha doubles as the blend amount, so the stress color blends at half strength and
            // the clear color not at all.
            mat.SetFloat("_LerpFactor", color.a);

            if (bridgeLinkType == BridgeLinkType.BridgeUpDown)
            {
                mat.SetFloat("_ScaleX", bridgeLink.geometryScaleX);
                mat.SetFloat("_ParabolaRadius", bridgeLink.ComputeParabolaStrength() * 2.0f);
            }
        }
        else
        {
            Debug.LogError("Link Prefab has no material");
        }
    }

    private void SetVertexAttributeColor(Color color)
    {
        if (mesh == null)
        {
            // MeshFilter.mesh gives this object its own mesh instance, which OnDestroyEx destroys.
            // The controller's vertex data is matched to this mesh's vertices once and then
            // reused.
            mesh = GetComponent<MeshFilter>().mesh;
            BridgeLinkVertexData data = bridgeController.GetLinkVertexData(bridgeLinkType, isTrack, mesh.vertices);
            vertexColors = data.color;
            meshLocalPos = data.localPos;
        }

        currentVertexColor = color;
        for (int i = 0; i < vertexColors.Length; ++i)
        {
            vertexColors[i] = color;
            if (bridgeLinkType == BridgeLinkType.BridgeUpDown)
            {
                vertexColors[i].b = meshLocalPos[i];
            }
        }
        mesh.colors = vertexColors;
    }

    private Color GetStressColor()
    {
        return ComputeStressColor(lastBreakFactorColor);
    }

    private Color ComputeStressColor(float breakFactor)
    {
        // A break factor of 0.5 gives (0.5, 0.5, 0); a factor of 2 is clamped to 1 and gives pure
        // red.
        float relativeStress = Mathf.Min(breakFactor, 1.0f);

        Color c = new Color();
        Color green = new Color(0.0f, 1.0f, 0.0f);
        Color red = new Color(1.0f, 0.0f, 0.0f);

        c = Color.Lerp(green, red, relativeStress);
        c.a = 0.5f;
        return c;
    }

    public void ResetVertexColor()
    {
        // Channels of 999 make the next red difference check pass, forcing the next update to
        // write the vertices.
        currentVertexColor = new Color(999, 999, 999, 999);
    }

    public void InitializeValues()
    {
        // Must run before UpdateShaderParameters, which relies on these flags.
        isBatchable = bridgeLink.isBatchable;
        isTrack = bridgeLink.IsTrack;
        bridgeLinkType = bridgeLink.LinkType;
        BridgeLinkMaterialSet materialSet = bridgeController.GetMaterialSet(bridgeLinkType, isTrack);

        if (isBatchable)
            renderer.material = materialSet.VertexColor;
        else
            renderer.material = materialSet.MaterialColor;
    }
}
