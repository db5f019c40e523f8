/*
 * Screen image effects (ImageEffectManager). FastBlur is 8, the number the other blur
 * callers pass to CreateImageEffect.
 */
public enum eImageEffect
{
	FastBlur = 8,
}
