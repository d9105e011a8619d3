/*
 * Turns an actor's six needs into one emotion label. UpdateEmotion clamps the needs, renames lust
 * to "hornyness" and keeps only values of at least 22, sorted from highest. It picks "Calm" when
 * none remain, and a single-need label when one need clearly leads. When the runner-up is also
 * strong it picks a blended label from the top two. Single-need labels come from three tiers
 * chosen by value. Blended labels come from a lookup on the ordered pair of names, tried in both
 * orders.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class EmotionState
{
    [SerializeField]
    private string currentEmotion = "Neutral";

    public string CurrentEmotion => currentEmotion;

    /// <summary>
    /// Tier thresholds on the 0 to 100 scale: 78 and above is high, 48 and above is medium, 22 and
    /// above is mild.
    /// </summary>
    const float HIGH = 78f, MED = 48f, MILD = 22f;

    public void UpdateEmotion(Needs needs)
    {
        // Clamping changes the caller's Needs object in place, since Needs is a class.
        needs.ClampAll();
        // The rename is why the lookup tables below use "hornyness". The filter drops every need
        // under MILD, so the list may be empty.
        var sorted = needs.GetAll()
            .Select(x => x.name == "lust" ? (name: "hornyness", value: x.value) : x)
            .OrderByDescending(x => x.value).Where(x => x.value >= MILD).ToList();

        // An empty list means every need is below 22.
        if (sorted.Count == 0 || sorted[0].value < MILD)
        {
            currentEmotion = "Calm";
            return;
        }

        // One need leads when it is alone or the runner-up is under 55% of it; with hunger 80 and
        // fear 40, 40 is below 44, so the result is the high-tier hunger label "Starving Frenzy".
        if (sorted.Count == 1 || sorted[1].value < sorted[0].value * 0.55f)
        {
            currentEmotion = GetEmotionFromSingleNeed(sorted[0].name, sorted[0].value);
            return;
        }

        if (sorted.Count >= 2)
        {
            var first = sorted[0];
            var second = sorted[1];

            // Blending needs the runner-up at 48 or more. Stress 70 and fatigue 60 pass, and the
            // stress-then-fatigue lookup gives "Grinding Fatigue" because 70 is not more than 60
            // plus 12.
            if (second.value >= MED)
            {
                currentEmotion = GetBlendedEmotion(first.name, second.name, first.value, second.value);
                if (!string.IsNullOrEmpty(currentEmotion))
                    return;

                // A pair with no label in one order is retried reversed, with the values swapped
                // so dominance is measured from the new first name.
                currentEmotion = GetBlendedEmotion(second.name, first.name, second.value, first.value);
                if (!string.IsNullOrEmpty(currentEmotion))
                    return;
            }
        }

        // Reached when the runner-up is at least 55% of the top need but below 48, or when no pair
        // matched in either order; the top need alone then decides.
        currentEmotion = GetEmotionFromSingleNeed(sorted[0].name, sorted[0].value);
    }

    private string GetEmotionFromSingleNeed(string need, float value)
    {
        if (value >= HIGH)
            return HighNeed(need);
        if (value >= MED)
            return MidNeed(need);
        if (value >= MILD)
            return MildNeed(need);

        return "Unsettled"; 
    }

    /// <summary>
    /// Names outside the six known needs map to generic fallbacks in each tier.
    /// </summary>
    private string HighNeed(string n) => n switch
    {
        "stress" => "Shattered",
        "hunger" => "Starving Frenzy",
        "fatigue" => "Utter Collapse",
        "fear" => "Paralyzing Horror",
        "boredom" => "Existential Void",
        "hornyness" => "Overwhelming Crave",
        _ => "Crisis",
    };

    private string MidNeed(string n) => n switch
    {
        "stress" => "Frayed Nerves",
        "hunger" => "Gnawing Voracity",
        "fatigue" => "Heavy Limbs",
        "fear" => "Cold Dread",
        "boredom" => "Agitated Emptiness",
        "hornyness" => "Pulsing Yearning",
        _ => "Unbalanced",
    };

    private string MildNeed(string n) => n switch
    {
        "stress" => "Taut",
        "hunger" => "Restless Edge",
        "fatigue" => "Slight Drag",
        "fear" => "Vigilant",
        "boredom" => "Understimulated",
        "hornyness" => "Subtle Heat",
        _ => "Off-kilter",
    };

    private string GetBlendedEmotion(string a, string b, float va, float vb)
    {
        // The first need counts as dominant only when it exceeds the second by more than 12
        // points, and only some pairs use this to choose between two labels.
        bool aDominant = va > vb + 12f;

        // Earlier branches win. Stress then fatigue returns inside the stress block, so the
        // symmetric line further down only answers fatigue then stress.
        if (a == "hornyness")
        {
            if (b == "fear") return !aDominant ? "Shaky Lust" : "Thrilling Taboo";
            if (b == "stress") return !aDominant ? "Frantic Urge" : "Desperate Heat";
            if (b == "boredom") return "Aching for Novelty";
            if (b == "fatigue") return !aDominant ? "Heavy Arousal" : "Languid Sensuality";
            if (b == "hunger") return "Primal Hunger-Lust";
        }

        if (a == "fear")
        {
            if (b == "stress") return !aDominant ? "Racing Terror" : "Frozen Panic";
            if (b == "fatigue") return "Exhausted Dread";
            if (b == "boredom") return "Paranoid Monotony";
            if (b == "hunger") return "Desperate Fear-Eating";
            if (b == "hornyness") return "Guilty Tremor";
        }

        if (a == "stress")
        {
            if (b == "boredom") return "Fidgety Irritation";
            if (b == "fatigue") return !aDominant ? "Grinding Fatigue" : "Burnt-out Cynicism";
            if (b == "hunger") return "Snappish Starvation";
            if (b == "hornyness") return "Tightly Wound Desire";
        }

        if (a == "boredom")
        {
            if (b == "fatigue") return "Numb Lethargy";
            if (b == "hunger") return "Listless Craving";
            if (b == "hornyness") return "Bored Craving";
        }

        if (a == "hunger")
        {
            if (b == "fatigue") return "Hangry Collapse";
            if (b == "hornyness") return "Voracious Appetite";
        }

        if (a == "fatigue" && b == "stress" || a == "stress" && b == "fatigue") return !aDominant ? "Drained Tension" : "Cynical Exhaustion";
        if (a == "fatigue" && b == "fear" || a == "fear" && b == "fatigue") return "Weary Horror";
        if (a == "fatigue" && b == "boredom" || a == "boredom" && b == "fatigue") return "Apathic Slump";

        if (a == "fear" && b == "boredom" || a == "boredom" && b == "fear") return "Suspicious Emptiness";
        if (a == "hunger" && b == "fear" || a == "fear" && b == "hunger") return "Panicked Voracity";

        if (a == "stress" && b == "hornyness" || a == "hornyness" && b == "stress") return !aDominant ? "Anxious Craving" : "Overpressured Lust";
        if (a == "boredom" && b == "stress" || a == "stress" && b == "boredom") return "Irritable Monotony";

        if (a == "hornyness" && b == "hunger") return "Feral Desire";
        if (a == "fear" && b == "hornyness") return "Shameful Trembling";
        if (a == "stress" && b == "hunger") return "Jittery Ravenousness";
        if (a == "boredom" && b == "fear") return "Uneasy Stagnation";
        if (a == "fatigue" && b == "hornyness") return "Sluggish Yearning";
        if (a == "hunger" && b == "boredom") return "Dull Ache";

        // An empty string tells UpdateEmotion that this order has no label.
        return ""; // fallback
    }
}
