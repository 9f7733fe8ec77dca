/*
 * Drives the game through Program's text commands, plus fruit prefabs placed by hand, and checks
 * the printed lines. xUnit builds a new instance for each test, so each starts from a freshly
 * loaded scene; a wait of S seconds runs S / 0.02 frames.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    string _shown = Program.Start();

    [Fact]
    public void CloudMovesWithinBoundsWithItsFruit()
    {
        // Five frames move the cloud from 0 to -0.50; the long move stops at the 2.50 bound.
        Assert.Contains("Cloud (-0.50,", Program.Run("left 0.1"));
        Assert.Matches(@"Cloud \(2.50,.*\n.*\n.*\(2.50,", Program.Run("right 9"));
    }

    [Fact]
    public void TapDropsAfterCooldownAndFruitRests()
    {
        Program.Run("tap");
        Program.Run("wait 0.4");
        // The second tap comes 0.4 s after the first and adds no fruit; at 0.6 s one more appears.
        Assert.Equal(2, Fruits("tap"));
        Program.Run("wait 0.2");
        Assert.Equal(3, Fruits("tap"));
        Assert.Matches(@"\(0.00, [01]\.", Program.Run("wait 2"));
    }

    [Fact]
    public void PreviewShowsNextFruitOfSizeZeroToFour()
    {
        for (int i = 0; i < 20; i++)
        {
            _shown = Program.Start();
            Assert.Matches(@"^Next: Fruit [0-4] (.*\n){3}.*Fruit [0-4] ", _shown);
            Program.Run("tap");
            Assert.Contains(Regex.Match(_shown, @"Fruit \d").Value + " (0.00, 7", Program.Run("wait 0.1"));
        }
    }

    [Fact]
    public void EqualFruitsMergeAtMidpointAndLargestVanish()
    {
        Place(10, -2.75f, 3);
        Place(10, 2.75f, 3);
        Place(0, -1, 1);
        Place(0, -0.5f, 1);
        // Radius is 0.25 × (size + 1), so each pair just touches: the size-10 centres are 5.5
        // apart, the size-0 ones 0.5, merging at -0.75.
        Assert.Matches(@"00020\n.*\nFruit: Fruit 1 \(-0.75, 0\.\d\d\)\n$", Program.Run("wait 2"));
    }

    [Fact]
    public void DropScoresSizePlusOneTimesTen()
    {
        int size = int.Parse(Regex.Match(_shown, @"Fruit: Fruit (\d)").Groups[1].Value);
        Assert.Contains($"Score : {(size + 1) * 10:00000}", Program.Run("tap"));
    }

    [Fact]
    public void FruitOnLineEndsGameThatRestartsAfterTwoSeconds()
    {
        Place(10, 0, 3);
        Program.Run("tap");
        string over = Program.Run("wait 1.5");
        Assert.Contains("Game Over", over);
        Assert.Equal(over, Program.Run("left 0.4"));
        Assert.Matches(@"00000\nFruit: [^\n]*\n$", Program.Run("wait 2"));
        Assert.DoesNotContain("00000", Program.Run("tap"));
    }

    static int Fruits(string command) => Regex.Matches(Program.Run(command), "Fruit:").Count;

    static void Place(int size, float x, float y)
    {
        Object.Instantiate(Program.Properties.FruitObjects[size]).transform.position = new Vector3(x, y);
    }
}
