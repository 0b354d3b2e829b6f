using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Merges the skinned mesh renderers or mesh renderers under a root into a single renderer with an atlased material
/// </summary>
public class CharacterMerger : MonoBehaviour
{
    private static class Uniforms /* Cache the property IDs of all the uniforms used in the shaders */
    {
        internal static readonly int _MainTex                = Shader.PropertyToID("_MainTex");
        internal static readonly int _NormalMap              = Shader.PropertyToID("_NormalMap");
        internal static readonly int _SrcBlend               = Shader.PropertyToID("_SrcBlend");
        internal static readonly int _DstBlend               = Shader.PropertyToID("_DstBlend");
        internal static readonly int _DiffuseStrength        = Shader.PropertyToID("_DiffuseStrength");
        internal static readonly int _SpecularStrength       = Shader.PropertyToID("_SpecularStrength");
        internal static readonly int _SpecularPower          = Shader.PropertyToID("_SpecularPower");
        internal static readonly int _ReflectionStrength     = Shader.PropertyToID("_ReflectionStrength");

        internal static readonly int _AtlasTex                = Shader.PropertyToID("_AtlasTex");
        internal static readonly int _AtlasElementTex         = Shader.PropertyToID("_AtlasElementTex");
        internal static readonly int _AtlasElementRect        = Shader.PropertyToID("_AtlasElementRect");
    }

    /// <summary>
    /// Calculates the rows and columns that will be used to specify their UVs
    /// </summary>
    /// <param name="numTextures"></param>
    /// <param name="rows"></param>
    /// <param name="cols"></param>
    private static void GetUVLayout(int numTextures, out int rows, out int cols)
    {
        rows = 0; cols = 0;
        switch (numTextures)
        {
            case 0: case 1: rows = 1; cols = 1; break;
            case 2:         rows = 1; cols = 2; break;
            case 3: case 4: rows = 2; cols = 2; break;
            case 5: case 6: rows = 2; cols = 3; break;
            case 7: case 8: case 9: rows = 3; cols = 3; break;
            case 10: case 11: case 12: rows = 3; cols = 4; break;
            case 13: case 14: case 15: case 16: rows = 4; cols = 4; break;
            default: rows = Mathf.CeilToInt(Mathf.Sqrt(numTextures)); cols = Mathf.CeilToInt(Mathf.Sqrt(numTextures)); break;
        }
    }

    /// <summary>
    /// Calculates a UV layout based on numTextures. Returns an array with UVs with size given by numTextures
    /// </summary>
    /// <param name="numTextures"></param>
    /// <returns></returns>
    private static Rect[] MakeUVLayout(int numTextures)
    {
        int rows, cols;
        GetUVLayout(numTextures, out rows, out cols);
        Rect[] uvs = new Rect[numTextures];
        for (int i = 0; i < numTextures; i++)
        {
            int rowIx = i / cols;
            int colIx = i - rowIx * cols;
            uvs[i] = new Rect((float)colIx / cols, (float)rowIx / rows, 1.0f / cols, 1.0f / rows);
        }
        return uvs;
    }

    /// <summary>
    /// Create a texture atlas from the texture list by putting the diffuse maps in a grid
    /// </summary>
    /// <param name="textures"></param>
    /// <param name="rects"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    private static RenderTexture MakeAtlas(List<Texture2D> textures, Rect[] rects, int size)
    {
        Shader drawAtlas = Resources.Load<Shader>("Shaders/CharacterAtlas");
        Material drawAtlasMat = new Material(drawAtlas);

        RenderTexture atlas = new RenderTexture(size, size, 0, RenderTextureFormat.Default);
        RenderTexture atlasTmp = new RenderTexture(size, size, 0, RenderTextureFormat.Default);
        atlas.Create();
        atlasTmp.Create();
        Vector4 rect = Vector4.zero;

        for (int i = 0; i < textures.Count; i++)
        {
            rect.Set(rects[i].x, rects[i].y, rects[i].width, rects[i].height);
            drawAtlasMat.SetTexture(Uniforms._AtlasTex, atlas);
            drawAtlasMat.SetTexture(Uniforms._AtlasElementTex, textures[i]);
            drawAtlasMat.SetVector(Uniforms._AtlasElementRect, rect);
            Graphics.Blit(atlas, atlasTmp, drawAtlasMat, 0);
            RenderTexture swap = atlas; atlas = atlasTmp; atlasTmp = swap;
        }

        // Release whichever texture ended up being the temp and return the assigned atlas
        atlasTmp.Release(); atlasTmp = null;

        return atlas;
    }

    /// <summary>
    /// Calculates the size needed for the atlas, draws all the textures onto the final atlas and calculates
    /// new UVs for all the textures
    /// </summary>
    /// <param name="renderers"></param>
    /// <param name="atlas"></param>
    /// <returns></returns>
    private static Rect[] MakeAtlas(Renderer[] renderers, int texturePropertyID, out RenderTexture atlas, int atlasSize)
    {
        List<Texture2D> textures = new List<Texture2D>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Texture2D diffuse = renderers[i].sharedMaterial.GetTexture(texturePropertyID) as Texture2D;
            textures.Add((diffuse != null) ? diffuse : Texture2D.whiteTexture);
        }
        Rect[] rects = MakeUVLayout(renderers.Length);
        atlas = MakeAtlas(textures, rects, atlasSize);
        return rects;
    }

    private static Rect[] MakeAtlas(SkinnedMeshRenderer[] skinnedMeshRenderer, int texturePropertyID, out RenderTexture atlas, int atlasSize)
    {
        var renderers = new Renderer[skinnedMeshRenderer.Length];
        for(int i = 0; i < skinnedMeshRenderer.Length; ++i)
        {
            renderers[i] = skinnedMeshRenderer[i];
        }
        return MakeAtlas(renderers, texturePropertyID, out atlas, atlasSize);
    }

    private static Rect[] MakeAtlas(MeshRenderer[] meshRenderers, int texturePropertyID, out RenderTexture atlas, int atlasSize)
    {
        var renderers = new Renderer[meshRenderers.Length];
        for (int i = 0; i < meshRenderers.Length; ++i)
        {
            renderers[i] = meshRenderers[i];
        }
        return MakeAtlas(renderers, texturePropertyID, out atlas, atlasSize);
    }

    private static float AveragePropertyValue(SkinnedMeshRenderer[] skinnedMeshRenderers, int shaderPropertyID)
    {
        var renderers = new Renderer[skinnedMeshRenderers.Length];
        for (int i = 0; i < skinnedMeshRenderers.Length; ++i)
        {
            renderers[i] = skinnedMeshRenderers[i];
        }
        return AveragePropertyValue(renderers, shaderPropertyID);
    }

    private static float AveragePropertyValue(MeshRenderer[] meshRenderers, int shaderPropertyID)
    {
        var renderers = new Renderer[meshRenderers.Length];
        for (int i = 0; i < meshRenderers.Length; ++i)
        {
            renderers[i] = meshRenderers[i];
        }
        return AveragePropertyValue(renderers, shaderPropertyID);
    }

    private static float AveragePropertyValue(Renderer[] renderers, int shaderPropertyID)
    {
        float mergedValue = 0.0f;
        for (int i = 0; i < renderers.Length; i++)
        {
            mergedValue += renderers[i].sharedMaterial.GetFloat(shaderPropertyID);
        }
        return mergedValue / renderers.Length;
    }

    private static bool IsChild(Transform rootBone, Transform childBone)
    {
        for (Transform parent = childBone.parent; parent != null; parent = parent.parent)
        {
            if (parent == rootBone) return true;
        }
        return false;
    }

    private static Transform GetRootBone(List<Transform> bones)
    {
        Transform rootBone = (bones.Count > 0) ? bones[0] : null;
        for (int i = 1; i < bones.Count; i++)
        {
            if (IsChild(bones[i], rootBone))
            {
                rootBone = bones[i];
            }
        }
        return rootBone;
    }

    private static MeshFilter[] GetMeshFilters(MeshRenderer[] meshRenderers)
    {
        var meshFilters = new MeshFilter[meshRenderers.Length];
        for (int i = 0; i < meshRenderers.Length; ++i)
        {
            meshFilters[i] = meshRenderers[i].GetComponent<MeshFilter>();
        }
        return meshFilters;
    }

    /// <summary>
    /// Merges skinned mesh renderers in root. Assumes the root has only one material to draw
    /// </summary>
    /// <param name="root"></param>
    /// <param name="diffuseMapResolution"></param>
    /// <param name="normalMapResolution"></param>
    public static void MergeSkinnedMeshRenderers(GameObject root, bool mergeNormalMaps, int diffuseMapResolution, int normalMapResolution)
    {
        float mergeStart = Time.realtimeSinceStartup;
        // STEP 1: Make diffuse + alpha map atlas
        SkinnedMeshRenderer[] skinnedMeshRenderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
        RenderTexture diffuseAndAlphaAtlas;
        Rect[] diffuseAndAlphaAtlasRects = MakeAtlas(skinnedMeshRenderers, Uniforms._MainTex, out diffuseAndAlphaAtlas, diffuseMapResolution);


        // STEP 2: Make normal map atlas -- for now, just do the same NxN downsampling on all the normal maps
        RenderTexture normalMapAtlas = null;
        if (mergeNormalMaps)
        {
            // Just do a quick n*n downsample by copying all the texture pixels for now
            MakeAtlas(skinnedMeshRenderers, Uniforms._NormalMap, out normalMapAtlas, normalMapResolution);
        }

        // STEP 4: Make integrated atlas
        List<BoneWeight>                    combinedBoneWeights    = new List<BoneWeight>();
        List<Transform>                     combinedBones          = new List<Transform>();
        Dictionary<Transform, int>          combinedBonesIX        = new Dictionary<Transform, int>();
        List<CombineInstance>               combinedCombineInstances = new List<CombineInstance>();
        List<Vector2>                       combinedUVs            = new List<Vector2>();
        List<Matrix4x4>                     combinedBindPoses      = new List<Matrix4x4>();

        // Merge all the renderers into a big shebang
        for (int rendererIx = 0; rendererIx < skinnedMeshRenderers.Length; rendererIx++)
        {
            SkinnedMeshRenderer renderer = skinnedMeshRenderers[rendererIx];
            Transform[] bones = renderer.bones;
            Matrix4x4[] meshBindPoses = renderer.sharedMesh.bindposes;

            // Add any bones for this mesh that haven't been added already
            for (int boneIx = 0; boneIx < bones.Length; boneIx++)
            {
                if (!combinedBonesIX.ContainsKey(bones[boneIx]))
                {
                    combinedBonesIX.Add(bones[boneIx], combinedBones.Count);
                    combinedBones.Add(bones[boneIx]);
                    combinedBindPoses.Add(meshBindPoses[boneIx]);
                }
            }

            // Merge the bone weights
            BoneWeight[] boneWeights = renderer.sharedMesh.boneWeights;
            for (int boneWeightIx = 0; boneWeightIx < boneWeights.Length; boneWeightIx++)
            {
                BoneWeight boneWeight = boneWeights[boneWeightIx];
                boneWeight.boneIndex0 = combinedBonesIX[bones[boneWeight.boneIndex0]];
                boneWeight.boneIndex1 = combinedBonesIX[bones[boneWeight.boneIndex1]];
                boneWeight.boneIndex2 = combinedBonesIX[bones[boneWeight.boneIndex2]];
                boneWeight.boneIndex3 = combinedBonesIX[bones[boneWeight.boneIndex3]];
                combinedBoneWeights.Add(boneWeight);
            }

            // Merge the meshes
            CombineInstance ci = new CombineInstance();
            ci.mesh = renderer.sharedMesh;
            ci.transform = renderer.transform.localToWorldMatrix;   // Untransform back to root (no we don't need to do this because the whole thing's single direction anyway)
            combinedCombineInstances.Add(ci);
            Vector2[] uvs = ci.mesh.uv;

            // Merge and remap the UVs from the diffuse atlas
            for (int uvIx = 0; uvIx < uvs.Length; uvIx++)
            {
                Vector2 uv = uvs[uvIx];
                uv.x = diffuseAndAlphaAtlasRects[rendererIx].x + diffuseAndAlphaAtlasRects[rendererIx].width *uv.x;
                uv.y = diffuseAndAlphaAtlasRects[rendererIx].y + diffuseAndAlphaAtlasRects[rendererIx].height*uv.y;
                combinedUVs.Add(uv);
            }

            // Destroy the old renderer / mesh
            if (renderer.gameObject != root)
            {
                Destroy(renderer);
            }
        }

        // Make or get a skinned mesh renderer for the result
        SkinnedMeshRenderer smr = root.gameObject.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
        {
            smr = root.gameObject.AddComponent<SkinnedMeshRenderer>();
        }

        smr.rootBone    = GetRootBone(combinedBones);
        smr.sharedMesh  = new Mesh();
        smr.sharedMesh.CombineMeshes(combinedCombineInstances.ToArray(), true, false);
        smr.sharedMaterial = new Material(Shader.Find("Aftermath/Uber/Color-Mapped Opaque"));
        smr.sharedMaterial.name = root.name + "_MergedMat";
        smr.sharedMaterial.SetTexture(Uniforms._MainTex, diffuseAndAlphaAtlas);
        smr.sharedMaterial.SetInt(Uniforms._SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
        smr.sharedMaterial.SetInt(Uniforms._DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
        smr.sharedMaterial.SetFloat(Uniforms._DiffuseStrength, AveragePropertyValue(skinnedMeshRenderers, Uniforms._DiffuseStrength));
        smr.sharedMaterial.SetFloat(Uniforms._SpecularPower, AveragePropertyValue(skinnedMeshRenderers, Uniforms._SpecularPower));
        smr.sharedMaterial.SetFloat(Uniforms._SpecularStrength, AveragePropertyValue(skinnedMeshRenderers, Uniforms._SpecularStrength));
        smr.sharedMaterial.SetFloat(Uniforms._ReflectionStrength, AveragePropertyValue(skinnedMeshRenderers, Uniforms._ReflectionStrength));
        if (mergeNormalMaps)
        {
            smr.sharedMaterial.SetTexture(Uniforms._NormalMap, normalMapAtlas);
            smr.sharedMaterial.EnableKeyword("_BUMPINESS");
        }
        smr.sharedMesh.uv           = combinedUVs.ToArray();
        smr.bones                   = combinedBones.ToArray();
        smr.sharedMesh.boneWeights  = combinedBoneWeights.ToArray();
        smr.sharedMesh.bindposes    = combinedBindPoses.ToArray();
        smr.sharedMesh.RecalculateBounds();

        float mergeEnd = Time.realtimeSinceStartup;
#if ALLOW_LOGS
        Debug.Log(string.Format("Merged {0} units in {1} seconds", skinnedMeshRenderers.Length, mergeEnd - mergeStart));
#endif
    }

    /// <summary>
    /// merges mesh renderers attached to root, which has it's own mesh and meshrenderer
    /// </summary>
    /// <param name="root"></param>
    /// <param name="mergeNormalMaps"></param>
    /// <param name="diffuseMapResolution"></param>
    /// <param name="normalMapResolution"></param>
    public static void MergeMeshRenderers(GameObject root, bool mergeNormalMaps, int diffuseMapResolution, int normalMapResolution)
    {
        float mergeStart = Time.realtimeSinceStartup;
        // STEP 1: Make diffuse + alpha map atlas
        MeshRenderer[] meshRenderers = root.GetComponentsInChildren<MeshRenderer>();
        MeshFilter[] meshFilters = GetMeshFilters(meshRenderers);
        RenderTexture diffuseAndAlphaAtlas;
        Rect[] diffuseAndAlphaAtlasRects = MakeAtlas(meshRenderers, Uniforms._MainTex, out diffuseAndAlphaAtlas, diffuseMapResolution);


        // STEP 2: Make normal map atlas -- for now, just do the same NxN downsampling on all the normal maps
        RenderTexture normalMapAtlas = null;
        if (mergeNormalMaps)
        {
            // Just do a quick n*n downsample by copying all the texture pixels for now
            MakeAtlas(meshRenderers, Uniforms._NormalMap, out normalMapAtlas, normalMapResolution);
        }

        // STEP 4: Make integrated atlas
        List<BoneWeight> combinedBoneWeights = new List<BoneWeight>();
        List<Transform> combinedBones = new List<Transform>();
        Dictionary<Transform, int> combinedBonesIX = new Dictionary<Transform, int>();
        List<CombineInstance> combinedCombineInstances = new List<CombineInstance>();
        List<Vector2> combinedUVs = new List<Vector2>();
        List<Matrix4x4> combinedBindPoses = new List<Matrix4x4>();

        // Merge all the renderers into a big shebang
        for (int rendererIx = 0; rendererIx < meshFilters.Length; rendererIx++)
        {
            MeshRenderer renderer = meshRenderers[rendererIx];
            MeshFilter filter = meshFilters[rendererIx];

            // Merge the meshes
            CombineInstance ci = new CombineInstance();
            ci.mesh = filter.sharedMesh;
            ci.transform = root.transform.worldToLocalMatrix * renderer.transform.localToWorldMatrix;   // Untransform back to root (no we don't need to do this because the whole thing's single direction anyway)
            combinedCombineInstances.Add(ci);
            Vector2[] uvs = ci.mesh.uv;

            // Merge and remap the UVs from the diffuse atlas
            for (int uvIx = 0; uvIx < uvs.Length; uvIx++)
            {
                Vector2 uv = uvs[uvIx];
                uv.x = diffuseAndAlphaAtlasRects[rendererIx].x + diffuseAndAlphaAtlasRects[rendererIx].width * uv.x;
                uv.y = diffuseAndAlphaAtlasRects[rendererIx].y + diffuseAndAlphaAtlasRects[rendererIx].height * uv.y;
                combinedUVs.Add(uv);
            }

            // Destroy the old renderer / mesh
            if (renderer.gameObject != root)
            {
                Destroy(renderer);
            }
            if (filter.gameObject != root)
            {
                Destroy(filter);
            }
        }

        // Make or get a mesh filter and mesh renderer for the result
        MeshFilter mf = root.gameObject.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = root.gameObject.AddComponent<MeshFilter>();
        }
        MeshRenderer mr = root.gameObject.GetComponent<MeshRenderer>();
        if (mr == null)
        {
            mr = root.gameObject.AddComponent<MeshRenderer>();
        }

        mf.sharedMesh = new Mesh();
        mf.sharedMesh.CombineMeshes(combinedCombineInstances.ToArray(), true, true);
        mf.sharedMesh.uv = combinedUVs.ToArray();
        mf.sharedMesh.RecalculateBounds();

        mr.sharedMaterial = new Material(Shader.Find("Aftermath/Uber/Color-Mapped Opaque"));
        mr.sharedMaterial.name = root.name + "_MergedMat";
        mr.sharedMaterial.SetTexture(Uniforms._MainTex, diffuseAndAlphaAtlas);
        mr.sharedMaterial.SetInt(Uniforms._SrcBlend, (int)UnityEngine.Rendering.BlendMode.One);
        mr.sharedMaterial.SetInt(Uniforms._DstBlend, (int)UnityEngine.Rendering.BlendMode.Zero);
        mr.sharedMaterial.SetFloat(Uniforms._DiffuseStrength, AveragePropertyValue(meshRenderers, Uniforms._DiffuseStrength));
        mr.sharedMaterial.SetFloat(Uniforms._SpecularPower, AveragePropertyValue(meshRenderers, Uniforms._SpecularPower));
        mr.sharedMaterial.SetFloat(Uniforms._SpecularStrength, AveragePropertyValue(meshRenderers, Uniforms._SpecularStrength));
        mr.sharedMaterial.SetFloat(Uniforms._ReflectionStrength, AveragePropertyValue(meshRenderers, Uniforms._ReflectionStrength));
        if (mergeNormalMaps)
        {
            mr.sharedMaterial.SetTexture(Uniforms._NormalMap, normalMapAtlas);
            mr.sharedMaterial.EnableKeyword("_BUMPINESS");
        }

        float mergeEnd = Time.realtimeSinceStartup;
#if ALLOW_LOGS
        Debug.Log(string.Format("Merged {0} units in {1} seconds", meshRenderers.Length, mergeEnd - mergeStart));
#endif
    }
}
