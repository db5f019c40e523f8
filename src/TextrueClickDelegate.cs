/*
 * Called when a texture element (CUITexture) is clicked; gets the clicked texture.
 */
public delegate void TextrueClickDelegate(CUITexture texture);
