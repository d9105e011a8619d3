/*
 * Maps species asset ids to shared Species objects, creating each one on first request from the
 * matching asset, and attaches actors to them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpeciesManager : MonoBehaviour
{
    public static SpeciesManager Instance { get; private set; }

    private Dictionary<string, Species> species = new();

    private void Awake() => Instance = this;

    public Species GetOrCreate(string speciesAssetId)
    {
        // Missing assets are not cached, so each later request searches and logs again.
        if (species.TryGetValue(speciesAssetId, out Species sp))
            return sp;

        SpeciesAsset asset = AssetManager.Instance.species
            .FirstOrDefault(s => s.id == speciesAssetId);

        if (asset == null)
        {
            Debug.LogWarning($"[SpeciesManager] SpeciesAsset '{speciesAssetId}' not found");
            return null;
        }

        sp = new Species(asset);
        species[speciesAssetId] = sp;
        return sp;
    }

    public void RegisterActor(Actor actor)
    {
        string speciesId = actor.asset.speciesAssetId;
        // Actors whose asset has no species id are left without a species.
        if (string.IsNullOrEmpty(speciesId)) return;

        Species sp = GetOrCreate(speciesId);
        actor.species = sp;
        sp?.AddActor(actor);
    }

    public void UnregisterActor(Actor actor)
    {
        // Tries every species, since the actor's own species is not looked up.
        foreach (var sp in species.Values)
            sp.RemoveActor(actor);
    }
}
