/*
 * A camera image effect that downsamples the frame and runs repeated shader blur passes over it.
 * With blurOnlyFirstFrame set, the first blurred result is kept in a temporary texture and the
 * camera's culling mask is cleared. Later frames copy the kept image instead of blurring again.
 * OnEnable restarts this cycle, and OnDisable restores the mask and frees the texture.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Blur/Blur (Optimized) C#")]
public class BlurCSharp : PostEffectsBaseCSharp 
{
	public enum BlurType 
	{
		StandardGauss = 0,
		SgxGauss = 1,
	}

	/// <summary>
	/// Each step halves the working resolution; a value of 2 blurs a 1920x1080 frame at 480x270.
	/// </summary>
	[Range(0, 4)]
	public int downsample = 1;
	
	[Range(0.0f, 10.0f)]
	public float blurSize = 3.0f;
	
	[Range(1, 4)]
	public int blurIterations = 2;

	public bool blurOnlyFirstFrame = true;

	bool isFirstFrame = true;

	public int blurType = (int)BlurType.StandardGauss;
	 
	public Shader blurShader = null;
	private Material blurMaterial = null;	

	RenderTexture	tmpRenderTexture = null;

	Camera			myCamera = null;
	int				savedCameraCullingMask = -1;
	bool			wasCameraDisabled = false;

	private void Awake()
	{
		myCamera = GetComponent<Camera>();
	}

	public override bool CheckResources () 
	{
		CheckSupport (false);	
		
		blurMaterial = CheckShaderAndCreateMaterial (blurShader, blurMaterial);

		if(!isSupported)
			ReportAutoDisable ();
		return isSupported;				
	}

	void OnDisable() 
	{
		if (blurMaterial)
			DestroyImmediate (blurMaterial);
		if(wasCameraDisabled)
			SetCameraDontRender(false);

		ReleaseTempRenderTexture();
	}

	void ReleaseTempRenderTexture()
	{
		if (tmpRenderTexture) 
		{
			RenderTexture.ReleaseTemporary( tmpRenderTexture );
			tmpRenderTexture = null;
		}
	}

	void OnEnable()
	{
		isFirstFrame = true;
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) 
	{
		if (CheckResources() == false) 
		{
			Graphics.Blit(source, destination);
			return;
		}
	
		// After the first frame, the kept blur is reused; if it is missing, an error is logged and
		// the frame is blurred anew.
		if(blurOnlyFirstFrame && !isFirstFrame)
		{
			if (tmpRenderTexture != null) 
			{
				Graphics.Blit(tmpRenderTexture, destination);
				return;
			}
			else
			{
				Debug.LogError ("tmpRenderTexture == null");
			}
		}

		// widthMod is 1/2^downsample, so downsample 1 gives 0.5, and blurSize 3 sets the spread to
		// 1.5.
		float widthMod = 1.0f / (1.0f * (1<<downsample));
		
		blurMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod, -blurSize * widthMod, 0.0f, 0.0f));
		source.filterMode = FilterMode.Bilinear;

		int rtW = source.width >> downsample;
		int rtH = source.height >> downsample;

		ReleaseTempRenderTexture ();

		tmpRenderTexture = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
	
		tmpRenderTexture.filterMode = FilterMode.Bilinear;
		Graphics.Blit (source, tmpRenderTexture, blurMaterial, 0);
	
		// Standard Gauss uses passes 1 and 2, and any other blurType value uses passes 3 and 4;
		// pass 0 is the initial downsample.
		var passOffs = blurType == (int)BlurType.StandardGauss ? 0 : 2;
		
		for(int it = 0; it < blurIterations; it++) 
		{
			// Each iteration widens the spread by one unit: with a base spread of 1.5, iteration 1
			// uses 2.5 and -2.5.
			float iterationOffs = (it*1.0f);
			blurMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod + iterationOffs, -blurSize * widthMod - iterationOffs, 0.0f, 0.0f));
			
			// vertical blur

			RenderTexture	rt2 = RenderTexture.GetTemporary( rtW, rtH, 0, source.format);
			rt2.filterMode = FilterMode.Bilinear;
			Graphics.Blit (tmpRenderTexture, rt2, blurMaterial, 1 + passOffs);
			// Each pass renders into a fresh temporary and releases the old one, so only one
			// temporary survives the loop.
			RenderTexture.ReleaseTemporary(tmpRenderTexture);
			tmpRenderTexture = rt2;
		
			// horizontal blur
			
			rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format );
			rt2.filterMode = FilterMode.Bilinear;
			Graphics.Blit (tmpRenderTexture, rt2, blurMaterial, 2 + passOffs);
			RenderTexture.ReleaseTemporary(tmpRenderTexture);
			tmpRenderTexture = rt2;
		}
		
		Graphics.Blit (tmpRenderTexture, destination);

		bool keepRenderTexture = false;
		if(isFirstFrame)
		{
			isFirstFrame = false;
			if(blurOnlyFirstFrame)
			{
				keepRenderTexture = true;
				SetCameraDontRender(true);	
			}	
		}

		if(!keepRenderTexture)
		{
			ReleaseTempRenderTexture();
		}
	}

	private void SetCameraDontRender(bool dontRender)
	{
		// Repeated calls with the same value return early, so the saved mask is not overwritten
		// with 0.
		if(wasCameraDisabled == dontRender) 
			return;
		wasCameraDisabled = dontRender;
		if(dontRender)
		{
			savedCameraCullingMask = myCamera.cullingMask;
			myCamera.cullingMask = 0;
		}
		else
		{
			myCamera.cullingMask = savedCameraCullingMask;
		}
	}
}
