/*
 * Maps coordinates laid out on a 1920×1080 reference canvas onto the current screen. Width scales
 * linearly. Height is scaled by the screen's aspect ratio relative to 16:9, and YOffset centres
 * the result vertically. PLRect applies that centring offset, while PLRectRow adds a
 * caller-supplied pixel offset instead, for rows inside a scroll view.
 */
using UnityEngine;


namespace PLScreenFunctions
{
	static internal class PLScreenHelper
	{
		/// <summary>
		/// Screen aspect divided by 16:9. On a 1920×1200 screen this is 1.6 / 1.778 ≈ 0.9; on any
		/// 16:9 screen it is 1.
		/// </summary>
		static public float ScaleHeight() {
			float resolutionRatio = 16.0f / 9.0f;
			float screenRatio = (float) Screen.width / (float) Screen.height;
			
			return screenRatio / resolutionRatio;
		}
		
		static public float XScale() {
			return ((float) Screen.width / 1920.0f);
		}
		
		static public float YScale() {
			return (((float) Screen.height) * ScaleHeight()) / 1080.0f;
		}
		
		/// <summary>
		/// Splits the unused height evenly above and below. On 1920×1200 the scaled height is 1080,
		/// so (1200 − 1080) / 2 = 60 px of top margin.
		/// </summary>
		static public float YOffset() {
			return (((float) Screen.height) - (((float) Screen.height) * ScaleHeight())) / 2.0f;
		}
		
		/// <summary>
		/// Divides the smaller of width and scaled height by fontRatio. On 1920×1080, a ratio of 14
		/// gives 1080 / 14 → 77.
		/// </summary>
		static public int FontSize(int fontRatio) {
			return (int) (Mathf.Min((float) Screen.width, ((float) Screen.height) * ScaleHeight()) / fontRatio);
		}
		
		static public Rect PLRect(float left, float top, float width, float height) {			
			left = left * XScale();
			top = top * YScale() + YOffset();
			width = width * XScale();
			height = height * YScale();
			
			return new Rect(left, top, width, height);
		}
		
		static public Rect PLRectRow(float left, float top, float width, float height, float rowOffset) {			
			left = left * XScale();
			// rowOffset is already in pixels, so it is added unscaled and without YOffset.
			top = rowOffset + top * YScale();
			width = width * XScale();
			height = height * YScale();
			
			return new Rect(left, top, width, height);
		}
		
		static public float PLHeight(float h) {
			return h * YScale();
		}
		
		static public float PLWidth(float w) {
			return w * XScale();
		}
	}
}
