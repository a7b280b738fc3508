/*
 * Component that stores a single integer lightmap id.
 */
using UnityEngine;

public class LightmapBase_old : MonoBehaviour {
	public int lightmapId;
}
