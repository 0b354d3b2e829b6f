/*
 * Keeps a baked and a realtime lightmap index with scale-offset in serialized fields and writes
 * them onto the sibling MeshRenderer when the component wakes, in the editor as well as in play
 * mode. The Init overloads only fill the fields, either from given values or by copying another
 * renderer, so they take effect at the next Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class LightmapHelper : MonoBehaviour
{
	[SerializeField]
	int _lightmapIndex;
	[SerializeField]
	Vector4 _lightmapScaleOffset;

	[SerializeField] 
	int _realtimeLightmapIndex;
	[SerializeField] 
	Vector4 _realtimeLightmapScaleOffset;

	void Apply()
	{
		MeshRenderer thisMeshRenderer = GetComponent<MeshRenderer>();

		// An index of -1 skips that pair, leaving the renderer's own realtime or baked values as
		// they are.
		if (_realtimeLightmapIndex != -1)
		{
			thisMeshRenderer.realtimeLightmapIndex    = _realtimeLightmapIndex;
			thisMeshRenderer.realtimeLightmapScaleOffset = _realtimeLightmapScaleOffset;
		}

		if (_lightmapIndex != -1)
		{
			thisMeshRenderer.lightmapIndex    = _lightmapIndex;
			thisMeshRenderer.lightmapScaleOffset = _lightmapScaleOffset;
		}
	}
	
	void Awake()
    {
        Apply();
    }

    public void Init(int lightmapIndex, Vector4 lightmapScaleOffset, int realtimeLightmapIndex, Vector4 realtimeLightmapScaleOffset)
    {
        _lightmapIndex      = lightmapIndex;
        _lightmapScaleOffset         = lightmapScaleOffset;

        _realtimeLightmapIndex      = realtimeLightmapIndex;
        _realtimeLightmapScaleOffset = realtimeLightmapScaleOffset;
    }

    public void Init(MeshRenderer otherMeshRenderer)
    {
        _lightmapIndex      		= otherMeshRenderer.lightmapIndex;
        _lightmapScaleOffset        = otherMeshRenderer.lightmapScaleOffset;

        _realtimeLightmapIndex      = otherMeshRenderer.realtimeLightmapIndex;
        _realtimeLightmapScaleOffset = otherMeshRenderer.realtimeLightmapScaleOffset;
    }
}
