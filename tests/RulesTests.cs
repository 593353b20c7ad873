using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Rules the support and wave jobs rest on.</summary>
public class RulesTests
{
    [Fact]
    public void WeightedPick_FollowsTheWeightsAndFailsOnBadLists()
    {
        new Play("", "--seed", "5");
        var index = new List<int> { 21, 22, 23, 24 };
        Assert.Equal(-1, Tool.GetRandomByWeigt(new List<int> { 30, 30 }, index));
        Assert.Equal(-1, Tool.GetRandomByWeigt(new List<int>(), new List<int>()));
        Assert.Equal(7, Tool.GetRandomByWeigt(new List<int> { 1 }, new List<int> { 7 }));
        int[] picks = Enumerable.Range(0, 3000).Select(_ => Tool.GetRandomByWeigt(new List<int> { 30, 30, 30, 10 }, index)).ToArray();
        Assert.All(new[] { 21, 22, 23 }, i => Assert.InRange(picks.Count(x => x == i), 800, 1000));
        Assert.InRange(picks.Count(x => x == 24), 220, 380);
        Assert.InRange(picks.Count(x => x == -1), 5, 60);
    }
}
