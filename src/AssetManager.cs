using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single persistent instance that registers every library and exposes their lists. The libraries
/// are static and append on each Register call, so they are registered once per process, however
/// many times a scene with this component is built.
/// </summary>
public class AssetManager : MonoBehaviour
{
    public static AssetManager Instance { get; private set; }

    static bool registered;

    public List<ActorAsset> actors => ActorLibrary.Actors;
    public List<ActorTraitAsset> actortraits => ActorTraitLibrary.ActorTraits;
    public List<BuildingAsset> buildings => BuildingLibrary.Buildings;
    public List<ItemAsset> items => ItemLibrary.Items;
    public List<NameAsset> names => NameLibrary.Names;
    public List<PlanetAsset> planets => PlanetLibrary.Planets;
    public List<GodpowerAsset> powers => GodpowerLibrary.Godpowers;
    public List<ProfessionAsset> professions => ProfessionLibrary.Professions;
    public List<SizeAsset> sizes => SizeLibrary.Sizes;
    public List<SpeciesAsset> species => SpeciesLibrary.Species;
    public List<SpeciesTraitAsset> speciestraits => SpeciesTraitLibrary.SpeciesTraits;
    public List<TreeAsset> trees => TreeLibrary.Trees;
    public List<BiomeAsset> biomes => BiomeLibrary.Biomes;
    public List<BiomeGroupAsset> biomeGroups => BiomeGroupLibrary.BiomeGroups;
    public List<ButtonAsset> buttons => ButtonLibrary.Buttons;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Set before registering: BiomeBuilder.AddResource reads Instance.items.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        if (registered) return;
        registered = true;

        // Dependency order: items before biomes, actors before godpowers, godpowers before buttons.
        ItemLibrary.RegisterItems();
        SizeLibrary.RegisterSizes();
        NameLibrary.RegisterNames();
        SpeciesTraitLibrary.RegisterSpeciesTraits();
        BuildingLibrary.RegisterBuildings();
        SpeciesLibrary.RegisterSpecies();
        ProfessionLibrary.RegisterProfessions();
        TreeLibrary.RegisterTrees();
        BiomeLibrary.RegisterBiomes();
        BiomeGroupLibrary.RegisterBiomeGroups();
        PlanetLibrary.RegisterPlanets();
        ActorTraitLibrary.RegisterActorTraits();
        ActorLibrary.RegisterActors();
        GodpowerLibrary.RegisterGodpowers();
        ButtonLibrary.RegisterButtons();
    }
}
