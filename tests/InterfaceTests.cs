using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DiscordRPC;
using UnityEngine;
using Xunit;

public class CalendarTests
{
    /// <summary>
    /// The 10x button makes days pass ten times as fast and Pause stops them; the toolbar shows the date.
    /// </summary>
    [Fact]
    public void SpeedButtonsChangeHowFastDaysPass()
    {
        World.Start();
        Calenda.SetDate(1, 0, 1);
        EngineHost.ClickButton("10x");
        EngineHost.RunFrames(61);
        Assert.Equal(3, Calenda.Day);

        EngineHost.ClickButton("Pause");
        EngineHost.RunFrame();
        float progress = Calenda.DayProgress;
        EngineHost.RunFrames(30);
        Assert.Equal(progress, Calenda.DayProgress);
        Assert.Contains("Day 3 of Gecko, Year 1", EngineHost.LastGuiText);
    }

    [Fact]
    public void SetDateClampsAndAtTheYearsEndTheDayFiresThenTheYearThenTheMonth()
    {
        World.Start();
        Calenda.SetDate(0, 9, 20);
        Assert.Equal("Day 15 of Blahaj, Year 1", Calenda.GetFormattedDate());
        Calenda.SetDate(3, -1, 0);
        Assert.Equal("Day 1 of Gecko, Year 3", Calenda.GetFormattedDate());

        Calenda.SetDate(1, 7, 15);
        var events = new List<string>();
        Calenda.OnDayChanged += () => events.Add("day " + Calenda.Day);
        Calenda.OnYearChanged += () => events.Add("year " + Calenda.Year + "/" + Calenda.MonthIndex);
        Calenda.OnMonthChanged += () => events.Add("month " + Calenda.MonthIndex);
        Calenda.SetTimeScale(500f);
        World.PassDays(1);
        Assert.Equal(new[] { "day 16", "year 2/0", "month 0" }, events);
        Assert.Equal("Day 1 of Gecko, Year 2", Calenda.GetFormattedDate());
    }
}

public class GodpowerTests
{
    /// <summary>
    /// The Human button arms the power, a click spawns a human on the clicked cell, the button again
    /// disarms it, and shift held repeats the power every frame.
    /// </summary>
    [Fact]
    public void TheHumanButtonSpawnsOnTheClickedCellTogglesOffAndRepeatsWithShift()
    {
        World.Start();
        var cell = new Vector3Int(43, 57, 0);
        Vector3 pointer = Camera.main.WorldToScreenPoint(new Vector3(43.5f, 57.5f, 0f));
        EngineHost.SetMouse(pointer.x, pointer.y);
        EngineHost.ClickButton("Human");
        EngineHost.RunFrame();
        Click();
        Actor human = Assert.Single(ActorManager.Instance.GetAllActors());
        Assert.Equal("human", human.asset.id);
        Assert.Equal(cell, MapGen.MapBox.instance.tilemap.WorldToCell(human.position));

        EngineHost.ClickButton("Human");
        EngineHost.RunFrame();
        Click();
        Assert.Single(ActorManager.Instance.GetAllActors());

        EngineHost.ClickButton("Human");
        EngineHost.HoldKey(KeyCode.LeftShift);
        EngineHost.RunFrame();
        EngineHost.MouseDown(0);
        EngineHost.RunFrames(5);
        EngineHost.MouseUp(0);
        EngineHost.RunFrame();
        Assert.Equal(6, ActorManager.Instance.GetAllActors().Count);
    }

    static void Click()
    {
        EngineHost.MouseDown(0);
        EngineHost.RunFrame();
        EngineHost.MouseUp(0);
        EngineHost.RunFrame();
    }
}

public class ActorViewTests
{
    /// <summary>
    /// The pointer on an actor (paused, so it keeps still) shows its tooltip and keeps it yellow
    /// while it stays, leaving resets it, and a click opens the actor window.
    /// </summary>
    [Fact]
    public void HoveringKeepsTheActorYellowAndShowsItsTooltipAndAClickOpensItsWindow()
    {
        World.Start();
        Calenda.SetTimeScale(0f);
        Actor actor = World.Spawn("human", new Vector3(50.5f, 50.5f, 0f));
        ActorView view = Object.FindObjectOfType<ActorView>();
        for (int i = 0; i < 5; i++)
        {
            Vector3 pointer = Camera.main.WorldToScreenPoint(view.transform.position);
            EngineHost.SetMouse(pointer.x, pointer.y);
            EngineHost.RunFrame();
        }
        Assert.Equal(Color.yellow, Tint(view));
        Assert.Contains(actor.actorName, EngineHost.LastGuiText);
        Assert.Contains(EngineHost.LastGuiText, t => t.StartsWith("Name: " + actor.actorName + "\n") && t.Contains("\nHP: "));

        EngineHost.MouseDown(0);
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.Contains("Name: " + actor.actorName, EngineHost.LastGuiText);

        EngineHost.MouseUp(0);
        EngineHost.SetMouse(0f, 0f);
        EngineHost.RunFrames(2);
        Assert.NotEqual(Color.yellow, Tint(view));
        Assert.DoesNotContain(actor.actorName, EngineHost.LastGuiText);
    }

    /// <summary>
    /// A hit squashes the sprite; once the recoil is over it stands at its own size again.
    /// </summary>
    [Fact]
    public void AfterAHitTheSpriteComesBackToItsSize()
    {
        World.Start();
        Calenda.SetTimeScale(0f);
        Actor actor = World.Spawn("human", new Vector3(50.5f, 50.5f, 0f));
        ActorView view = Object.FindObjectOfType<ActorView>();

        actor.currentHealth--;
        EngineHost.RunFrames(30);

        Assert.Equal(actor.size.adultSize, Mathf.Abs(view.transform.localScale.x), 4);
    }

    /// <summary>
    /// The stand-in's MaterialPropertyBlock has no getter, so the "_Color" the view set is read from its store.
    /// </summary>
    static Color Tint(ActorView view)
    {
        var block = new MaterialPropertyBlock();
        view.GetComponent<SpriteRenderer>().GetPropertyBlock(block);
        var colors = (Dictionary<int, Color>)typeof(MaterialPropertyBlock).GetField("colors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(block);
        return colors[Shader.PropertyToID("_Color")];
    }
}

public class DebugOverlayTests
{
    /// <summary>
    /// Each living actor gets a window with activity, intent, health and speed, and a needs window.
    /// </summary>
    [Fact]
    public void EachLivingActorGetsAnActivityWindowAndANeedsWindow()
    {
        World.Start();
        Actor living = World.Spawn("human", new Vector3(40.5f, 40.5f, 0f));
        World.Spawn("human", new Vector3(60.5f, 60.5f, 0f));
        IReadOnlyList<string> text = EngineHost.LastGuiText;
        Assert.Equal(2, text.Count(t => t == "NEEDS"));
        Assert.Equal(2, text.Count(t => t.StartsWith("ACT: ")));
        Assert.Equal(2, text.Count(t => t.StartsWith("AI: ")));
        Assert.Contains($"HP: {living.currentHealth}/{living.asset.stats.GetInt("health")}", text);
        Assert.Contains($"SPD: {living.currentSpeed:F1}", text);
        Assert.Contains($"Hunger: {living.needs.hunger:F1}", text);
    }
}

public class ExitWindowTests
{
    /// <summary>
    /// Escape opens the exit window, Cancel hides it, and Quit ends the game and clears the presence.
    /// </summary>
    [Fact]
    public void EscapeOpensTheExitWindowCancelHidesItAndQuitEndsTheGame()
    {
        World.Start();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.Contains("Exit", EngineHost.LastGuiText);
        EngineHost.ClickButton("Cancel");
        EngineHost.RunFrames(2);
        Assert.DoesNotContain("Exit", EngineHost.LastGuiText);
        Assert.False(EngineHost.QuitRequested);

        DiscordRpcClient client = DiscordTests.Client();
        Assert.NotNull(client.CurrentPresence);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        EngineHost.ClickButton("Quit");
        EngineHost.RunFrame();
        Assert.True(EngineHost.QuitRequested);
        Assert.Null(client.CurrentPresence);
        Assert.Null(DiscordTests.Client());
    }
}

public class DiscordTests
{
    /// <summary>
    /// The presence shows the population, nations, provinces, planet and the active power.
    /// </summary>
    [Fact]
    public void ThePresenceShowsPopulationNationsProvincesPlanetAndPower()
    {
        World.Start();
        Actor founder = World.Spawn("human", new Vector3(30.5f, 30.5f, 0f));
        World.Spawn("human", new Vector3(70.5f, 70.5f, 0f));
        Nation nation = NationManager.Instance.FoundNation(founder, "Testland");
        nation.provinces.Add(new Province(2, "Testland East", nation, founder));
        EngineHost.ClickButton("Human");
        EngineHost.RunFrames(70);

        RichPresence presence = Client().CurrentPresence;
        string planet = MapGen.MapBox.instance.planetType;
        Assert.Equal("2 Actors | 1 Nations | 2 Provinces", presence.State);
        string name = AssetManager.Instance.planets.First(p => p.id == planet).planetName;
        Assert.Equal($"On {name} planet • Using Human", presence.Details);
        Assert.Equal(planet, presence.Assets.LargeImageText);
    }

    internal static DiscordRpcClient Client()
    {
        FieldInfo client = typeof(Discord).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
        return (DiscordRpcClient)client.GetValue(Discord.Instance);
    }
}
