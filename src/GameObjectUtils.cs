/*
 * Sets the layer on a transform's object and, recursively, on every descendant, depth first.
 */
using UnityEngine;

public static class GameObjectUtils {

	public static int LAYER_DEFAULT = 0;
	public static int LAYER_IGNORE_RAYCAST = 2;

	public static void ChangeLayer (Transform t, int layer) 
	{
		t.gameObject.layer = layer;
		for (int i = 0; i < t.childCount; i ++)
		{
			ChangeLayer (t.GetChild(i), layer);
		}
	}
}
