using System.IO;
using UnityEngine;
using Xunit;

// The engine and Config are static, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's typed commands, from a fresh start.
/// </summary>
static class Host
{
    /// <summary>
    /// Starts the game afresh at the menu, with Config as a new run has it.
    /// </summary>
    public static void Start()
    {
        if (Config.is3D)
        {
            Config.ChangeDimension();
        }
        Config.Play();
        Config.sensitivityX = Config.sensitivityY = 1;
        Program.Start();
        Run("frames 1");
    }

    /// <summary>
    /// From the menu's level list through the loading screen into the level.
    /// </summary>
    public static void Enter(int level)
    {
        Run("point Select click", "point Level" + level + " click", "frames 60", "key Space", "frames 2");
    }

    public static void Level(int level)
    {
        Start();
        Enter(level);
    }

    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Program.Run(line, output);
        }
        return output.ToString();
    }

    public static GameObject Find(string name) => Program.Find(name);

    public static float Float(string name, string property) => Find(name).GetComponent<Renderer>().sharedMaterial.GetFloat(property);
}
