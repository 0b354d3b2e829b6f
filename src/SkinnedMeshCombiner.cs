/*
 * Merges every SkinnedMeshRenderer under a root, plus every MeshFilter under the root's parent (or
 * under the root if it has no parent), into one skinned mesh on the root. Skinned sources keep
 * their own bones, with bone indices shifted past the bones already collected. Each static mesh
 * becomes one extra bone, its own transform, with all of its vertices fully weighted to it.
 * Skinned source objects other than the root are destroyed and static mesh components are removed.
 * The combined mesh then gets per-vertex colors copied from the sources in combine order, plus
 * bones, weights, bind poses and recalculated bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner : MonoBehaviour
{
	#region public
	
	/// <summary>
	/// Combining SkinnedMeshes on <paramref name="root"/> with new materil
	/// </summary>
	/// <param name="root">main root of model with SkinnedMesh. Material of all SkinnedMeshes have to be the same</param>
	/// <param name="newMaterial">new material to the combined mesh.</param>
	/// <exception cref="System.NullReferenceException">If root is null</exception>
	public static Mesh CombineSkin(GameObject root, Material newMaterial)
	{
		// The order of this array fixes the order of bones, bone weights and combine instances
		// below, which must stay aligned with each other.
		SkinnedMeshRenderer[] old = root.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		List<Transform> combineBones = new List<Transform>();
		List<BoneWeight> combineBoneWeights = new List<BoneWeight>();
		List<CombineInstance> combineInstances = new List<CombineInstance>();

		int vertCount = 0;

		foreach (var skinnedRender in old)
		{
			vertCount += skinnedRender.sharedMesh.subMeshCount;
		}
		
		int[] oldVertCounts = new int[vertCount];

		// Running count of bones already appended to combineBones, added to each source's local
		// bone indices. Example: if the first renderer has 20 bones, a weight on bone 3 of the
		// second renderer becomes bone 23.
		int boneOffset = 0;

		for (int i = 0; i < old.Length; i++)
		{
			var smr = old[i];
			var boneWeights = smr.sharedMesh.boneWeights;

			foreach (var bw in boneWeights)
			{
				// BoneWeight is a struct, so this edits a copy and the source mesh's weights stay
				// unchanged.
				var combinedWeight = bw;
				combinedWeight.boneIndex0 += boneOffset;
				combinedWeight.boneIndex1 += boneOffset;
				combinedWeight.boneIndex2 += boneOffset;
				combinedWeight.boneIndex3 += boneOffset;

				combineBoneWeights.Add(combinedWeight);
			}

			// Advanced only after this renderer's weights are shifted, so they use its starting
			// index.
			boneOffset += smr.bones.Length;

			var boneList = smr.bones;
			foreach (var t in boneList)
			{
				combineBones.Add(t);
			}

			var combineInstance = new CombineInstance
			{
				mesh = smr.sharedMesh
			};

			oldVertCounts[i] = combineInstance.mesh.vertexCount;

			// Maps the source's local space into the root's local space, so combined vertices are
			// expressed relative to the root.
			combineInstance.transform = root.transform.worldToLocalMatrix * smr.transform.localToWorldMatrix;

			combineInstances.Add(combineInstance);

			// The root keeps its object because the combined renderer is added to it.
			if (smr.gameObject != root)
				Destroy(smr.gameObject);
		}

		// Index in oldVertCounts where the static meshes' vertex counts begin.
		int oldVertCountsCount = old.Length;

		// Static meshes are searched from the parent, so siblings of the root are included too.
		GameObject goStaticMesh = root.transform.parent != null ? root.transform.parent.gameObject : root;

		MeshFilter[] oldStaticMeshes = goStaticMesh.GetComponentsInChildren<MeshFilter>();

		foreach (var skinnedRender in oldStaticMeshes)
		{
			vertCount += skinnedRender.sharedMesh.subMeshCount;
		}

		// Array.Resize keeps the entries already written for the skinned meshes.
		System.Array.Resize(ref oldVertCounts, vertCount);

		for (int i = 0; i < oldStaticMeshes.Length; i++)
		{
			var mf = oldStaticMeshes[i];

			for (int j = 0; j < mf.sharedMesh.vertexCount; ++j)
			{
				// Binds the vertex fully (weight 1) to bone index boneOffset, which is the
				// MeshFilter's transform appended just below.
				var combinedWeight = new BoneWeight
				{
					boneIndex0 = boneOffset,
					boneIndex1 = 0,
					boneIndex2 = 0,
					boneIndex3 = 0,
					weight0 = 1.0f,
					weight1 = 0f,
					weight2 = 0f,
					weight3 = 0f
				};

				combineBoneWeights.Add(combinedWeight);
			}

			combineBones.Add(mf.transform);
			boneOffset++;

			var combineInstance = new CombineInstance
			{
				mesh = mf.sharedMesh
			};
			oldVertCounts[oldVertCountsCount + i] = combineInstance.mesh.vertexCount;
			combineInstance.transform = root.transform.worldToLocalMatrix * mf.transform.localToWorldMatrix;
			combineInstances.Add(combineInstance);
			
			var meshrenderStatic = mf.gameObject.GetComponent<MeshRenderer>();
			// Removes the filter and renderer components at once; the shared mesh asset is not
			// destroyed and stays referenced by the combine instance.
			DestroyImmediate(mf);
			DestroyImmediate(meshrenderStatic);
		}

		List<Matrix4x4> bindposes = new List<Matrix4x4>();
		for (int i = 0; i < combineBones.Count; ++i)
		{
			// Maps root-local space (the combined mesh's space) into the bone's local space at its
			// current pose, so the mesh renders unchanged at combine time.
			bindposes.Add(combineBones[i].worldToLocalMatrix * root.transform.localToWorldMatrix);
		}

		// If AddComponent returns null, the renderer already on the root is reused.
		var skinRenderer = root.gameObject.AddComponent<SkinnedMeshRenderer>();
		if (skinRenderer == null)
			skinRenderer = root.gameObject.GetComponent<SkinnedMeshRenderer>();

		skinRenderer.sharedMesh = new Mesh();
		// Merging sub-meshes gives one sub-mesh for the single material, and useMatrices applies
		// each instance transform; vertices come out in combineInstances order, which the color
		// loop relies on.
		skinRenderer.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);
		skinRenderer.sharedMaterial = newMaterial;

		var mixedColors = new Color[skinRenderer.sharedMesh.vertexCount];
		int addedVertexes = 0;
		int meshCounter = 0;
		// Maps each combined vertex back to its source by advancing meshCounter once i passes the
		// running total. Example: counts 100 and 50 give vertices 0–99 from mesh 0 and 100–149
		// from mesh 1 at indices 0–49.
		for (int i = 0; i < skinRenderer.sharedMesh.vertexCount; i++)
		{
			if (i >= addedVertexes + oldVertCounts[meshCounter])
			{
				addedVertexes += oldVertCounts[meshCounter];
				meshCounter++;
			}
			var meshIndex = i - addedVertexes;
			var colors = combineInstances[meshCounter].mesh.colors;
			// A source without colors, or with too few, yields black and logs a warning for each
			// such vertex.
			if(colors != null && meshIndex < colors.Length) 
				mixedColors[i] = colors[i - addedVertexes];
			else
			{
				Debug.LogWarning("No Vertex colors in source data. Used black color");
				mixedColors[i] = Color.black;
			}
		}
		
		
		skinRenderer.sharedMesh.colors = mixedColors;
		skinRenderer.bones = combineBones.ToArray();
		skinRenderer.sharedMesh.boneWeights = combineBoneWeights.ToArray();
		skinRenderer.sharedMesh.bindposes = bindposes.ToArray();
		skinRenderer.sharedMesh.RecalculateBounds();
		

		return skinRenderer.sharedMesh;
	}
    #endregion
}
