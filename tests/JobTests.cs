using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Each job of ../shared/JOBS.md played on the level that example/ builds, as typed input.
public class JobTests
{
    List<string> heard = new List<string>();

    public JobTests()
    {
        Engine.output = heard.Add;
        Level.Start();
    }

    static Transform Find(string name) => Level.Find(name).transform;

    static void Dive()
    {
        while (Level.Find("human").activeSelf) Level.Play("1 l");
    }

    [Fact]
    public void WalkMovesTheHumanTheWayItFacesOnTheIce()
    {
        var human = Find("human");
        Level.Play("1 r");
        float z = human.position.z;
        Level.Play("20 r");
        Assert.Equal(z - 2, human.position.z, 3);
        Assert.Equal(180, human.eulerAngles.y, 3);
        Assert.Equal(0, human.position.x, 3);
        Assert.True(human.GetComponent<Animator>().bools["walking"]);
        Level.Play("5");
        Assert.Equal(z - 2, human.position.z, 3);
        Assert.False(human.GetComponent<Animator>().bools["walking"]);
    }

    [Fact]
    public void DiveTurnsTheHumanIntoTheSeal10Deeper()
    {
        Dive();
        var seal = Find("seal");
        Assert.True(seal.gameObject.activeSelf);
        Assert.InRange(seal.position.y, -10.2f, -10);
        Assert.Same(seal, Find("camera").GetComponent<MyCamera>().target);
        Assert.Contains(heard, line => line.StartsWith("sound splash"));
        Assert.Contains(heard, line => line.StartsWith("poof appears"));
    }

    [Theory]
    [InlineData("30 r", "150 l", 0)]
    [InlineData("70 r,40 l", "150 r", 180)]
    public void LureWalksTheGuardToWhereThePlayerWasFromEitherSide(string approach, string away, float facing)
    {
        foreach (var line in approach.Split(',')) Level.Play(line);
        Level.Play("1 s");
        float z = Find("human").position.z;
        var guard = Find("enemy-human");
        Level.Play("50");
        Assert.Equal("Walk", guard.GetComponent<Animator>().state);
        Level.Play(away);
        Level.Play("50");
        Assert.InRange(guard.position.z, z - 1.1f, z + 1.1f);
        Assert.Equal(facing, guard.eulerAngles.y, 3);
        Assert.Equal("Confused", guard.GetComponent<Animator>().state);
    }
}
