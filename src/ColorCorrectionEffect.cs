/// <summary>
/// Camera image effect that remaps the rendered image through textureRamp. The ramp is bound to the
/// material's _RampTex before every blit, so a swapped texture shows on the next frame, in edit
/// mode as well.
/// </summary>
[UnityEngine.ExecuteInEditMode]
[UnityEngine.AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)")]
public class ColorCorrectionEffect : ImageEffectBase
{
	public UnityEngine.Texture textureRamp;

	// Called by the camera to apply the image effect
	void OnRenderImage (UnityEngine.RenderTexture source, UnityEngine.RenderTexture destination) {
		material.SetTexture ("_RampTex", textureRamp);
		UnityEngine.Graphics.Blit (source, destination, material);
	}
}
