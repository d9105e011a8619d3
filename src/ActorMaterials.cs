/*
 * Caches one Sprites/Default material per ActorAsset, created on first request with the asset's
 * sprite texture, so all views of an asset share one material.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ActorMaterials
{
    private static readonly Dictionary<ActorAsset, Material> materials = new Dictionary<ActorAsset, Material>();

    public static Material GetMaterial(ActorAsset asset)
    {
        if (!materials.TryGetValue(asset, out Material mat))
        {
            mat = new Material(Shader.Find("Sprites/Default"));
            if (asset.sprite != null)
                mat.mainTexture = asset.sprite.texture;
            materials[asset] = mat;
        }
        return mat;
    }
}
