using UnityEngine;

/// <summary>The level scenes: one small map shared by all levels, one mode a level.</summary>
public static class Level
{
    public static void Register()
    {
        for (int i = 0; i < 6; i++)
        {
            int level = i;
            Engine.AddScene("level" + level, () => Build(level));
        }
    }

    static void Build(int level)
    {
    }
}
