/*
 * Checks Tool.GetRandomByWeigt and Tool.GetRandom after starting the game with --seed 5.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Rules the support and wave jobs rest on.</summary>
public class RulesTests
{
    [Fact]
    public void WeightedPickAndDraws_FollowTheWeightsStayInTheirBoundsAndFailOnBadLists()
    {
        new Play("", "--seed", "5");
        var index = new List<int> { 21, 22, 23, 24 };
        // Two weights for four indexes, or empty lists, give -1, while one weight returns its
        // index, 7.
        Assert.Equal(-1, Tool.GetRandomByWeigt(new List<int> { 30, 30 }, index));
        Assert.Equal(-1, Tool.GetRandomByWeigt(new List<int>(), new List<int>()));
        Assert.Equal(7, Tool.GetRandomByWeigt(new List<int> { 1 }, new List<int> { 7 }));
        // 3000 picks with weights 30, 30, 30, 10 expect near 900 each for the first three and near
        // 300 for the last.
        int[] picks = Enumerable.Range(0, 3000).Select(_ => Tool.GetRandomByWeigt(new List<int> { 30, 30, 30, 10 }, index)).ToArray();
        Assert.All(new[] { 21, 22, 23 }, i => Assert.InRange(picks.Count(x => x == i), 800, 1000));
        Assert.InRange(picks.Count(x => x == 24), 220, 380);
        Assert.DoesNotContain(-1, picks);
        // The int draw includes its upper bound, so -1 must appear in 200 draws from -5 to -1.
        int[] ints = Enumerable.Range(0, 200).Select(_ => Tool.GetRandom(-5, -1)).ToArray();
        Assert.All(ints, x => Assert.InRange(x, -5, -1));
        Assert.Contains(-1, ints);
        Assert.InRange(Tool.GetRandom(-5f, -1f), -5f, -1f);
    }
}
