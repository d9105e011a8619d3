/*
 * Tracks one species: its asset, its creation date from Calenda, its era, its member actors, and a
 * trait set built from the asset's trait ids. Every trait change resolves opposing traits and then
 * reapplies the species to each member through ApplyToActor. AddTrait and RemoveTrait also write
 * back into asset.traitIds.
 */
using System.Collections.Generic;
using System.Linq;

public class Species {
    public SpeciesAsset asset;
    public int creationYear;
    public int creationMonthIndex;
    public int creationDay;

    public Era currentEra;
    public HashSet<SpeciesTraitAsset> traits = new HashSet<SpeciesTraitAsset>();

    public HashSet<Actor> members = new HashSet<Actor>();

    public Species(SpeciesAsset asset) {
        this.asset = asset;
        creationYear = Calenda.Year;
        creationMonthIndex = Calenda.MonthIndex;
        creationDay = Calenda.Day;
        currentEra = default(Era);

        RebuildTraits();
    }

    public void AddActor(Actor actor) {
        members.Add(actor);
        ApplyToActor(actor);
    }

    public void RemoveActor(Actor actor) {
        members.Remove(actor);
    }

    public void RebuildTraits() {
        traits.Clear();
        foreach (var traitId in asset.traitIds) {
            // Ids with no matching trait in AssetManager are skipped here but remain in
            // asset.traitIds.
            var trait = AssetManager.Instance.speciestraits.FirstOrDefault(st => st.id == traitId);
            if (trait != null) traits.Add(trait);
        }

        ResolveOpposites();

        UpdateAllActors();
    }

    public void AddTrait(SpeciesTraitAsset trait) {
        if (traits.Contains(trait)) return;

        traits.Add(trait);
        asset.traitIds.Add(trait.id);

        // Only the new trait's opposites are removed, from both the set and the asset ids;
        // RemoveTrait does not bring removed opposites back.
        ResolveOpposites(trait);

        UpdateAllActors();
    }

    public void RemoveTrait(SpeciesTraitAsset trait) {
        if (!traits.Remove(trait)) return;
        asset.traitIds.Remove(trait.id);

        UpdateAllActors();
    }

    private void ResolveOpposites() {
        // Iterates over a copy because ResolveOpposites removes from the set; traits earlier in
        // the order may remove later ones, and a trait already removed removes nothing.
        var toCheck = traits.ToList();
        foreach (var t in toCheck) {
            if (traits.Contains(t)) ResolveOpposites(t);
        }
    }

    private void ResolveOpposites(SpeciesTraitAsset addedTrait) {
        // A trait with a null or empty opposite list removes nothing.
        if (addedTrait.oppositeTraitIds == null || addedTrait.oppositeTraitIds.Count == 0) return;

        foreach (var oppId in addedTrait.oppositeTraitIds) {
            var opp = traits.FirstOrDefault(t => t.id == oppId);
            if (opp != null) {
                traits.Remove(opp);
                asset.traitIds.Remove(opp.id);
            }
        }
    }

    private void UpdateAllActors() {
        foreach (var actor in members) {
            ApplyToActor(actor);
        }
    }

    public void AdvanceEra() {
        if (!asset.hasEras) return;
        // Era advances one step per call from its zero default and stops at Era.Mythic; if the
        // asset's hasEras is false, the era never leaves the default.
        if (currentEra < Era.Mythic) {
            currentEra = (Era)((int)currentEra + 1);
            UpdateAllActors();
        }
    }

    public SpeciesTraitAsset GetTrait(string traitId) => traits.FirstOrDefault(t => t.id == traitId);
    public bool HasTrait(string traitId) => GetTrait(traitId) != null;

    private void ApplyToActor(Actor actor) {
    }
}
