/*
 * Called when a CObject has loaded its game object; gets the object and the extra arguments.
 */
using UnityEngine;

public delegate void ObjectCallback(GameObject obj, params object[] args);
