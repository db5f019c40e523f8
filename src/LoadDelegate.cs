/*
 * Called when LoadHelp has loaded an asset; gets the interim name given with the request and the
 * asset.
 */
public delegate void LoadDelegate(string interim, UnityEngine.Object asset);
