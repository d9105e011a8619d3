using System.Diagnostics;
using System.IO;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The start as a player runs it, through the launch guard and through the mod loader.
    /// </summary>
    [Theory]
    [InlineData("-launcher", "[ActorManager]")]
    [InlineData("-launcher -modded", "[ModLoader] No mods to load.")]
    public void BootsIntoTheMenuAndAKeyRevealsTheWorld(string arguments, string expected)
    {
        string player = Path.Combine(System.AppContext.BaseDirectory, "Player.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{player}\" {arguments}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write("frames 5\nkey Space\nframes 120\nbutton Human\nmouse 960 540\nclick 0\nframes 2\nscreen\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        Assert.Contains(expected, output);
        Assert.Contains("Day 1 of Gecko, Year 1", output);
        Assert.Contains("human x1", output);
    }
}
