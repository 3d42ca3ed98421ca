using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the player does: the scripts' static fields as they are at
/// start, an empty engine, the player's scenes and prefabs, and a persistentDataPath of its own.
/// Tests type the player's lines and look at what a person would see.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Levels = "Canvas/LevelUI/SeleLevUI/Level/";
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// The scripts' static fields as they are before any script has run.
    /// </summary>
    static readonly List<(FieldInfo, object)> freshStatics = typeof(MyGameManager).Assembly.GetTypes()
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .Select(field => (field, field.GetValue(null))).ToList();

    protected GameTest()
    {
        foreach ((FieldInfo field, object value) in freshStatics)
        {
            field.SetValue(null, value);
        }
        Host.Reset();
        Host.Log = message => { };
        Host.PersistentDataPath = dataPath;
        Scenes.Register();
    }

    public void Dispose()
    {
        Directory.Delete(dataPath, true);
    }

    protected string LevelsFile => File.ReadAllText(Path.Combine(dataPath, "Levels.xml"));

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static string Text(string path) => Find(path).GetComponent<Text>().text;

    protected static string Sprite(string path) => Find(path).GetComponent<Image>().sprite?.name;

    protected static Color Colour(string path) => Find(path).GetComponent<Image>().color;

    protected static List<string> Triggers(string path) => Find(path).GetComponent<Animator>().triggers;

    protected static Rigidbody2D Body(string path) => Find(path).GetComponent<Rigidbody2D>();

    protected static string Position(string path) => Find(path).transform.position.ToString();

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            string printed = Player.Run(line);
            Assert.False(printed.StartsWith("Can't") || printed.StartsWith("Unknown"), printed);
        }
    }

    /// <summary>
    /// From the logo to the menu, whose scripts have then started. With unlocks ("011": levels 2
    /// and 3 unlocked), a Levels.xml copy from an earlier run is there first.
    /// </summary>
    protected void OpenMenu(string unlocks = null)
    {
        if (unlocks != null)
        {
            File.WriteAllText(Path.Combine(dataPath, "Levels.xml"), "<Levels>" + string.Concat(unlocks.Select((unlock, i) => $"<Level id=\"{i + 1}\" name=\"level {i + 1}\" unlock=\"{unlock}\"/>")) + "</Levels>");
        }
        Host.Start();
        Run("wait 1", "wait 0.1");
    }

    /// <summary>
    /// Through the menu's level select to a level, whose scripts have then started.
    /// </summary>
    protected void OpenLevel(int number)
    {
        OpenMenu("111");
        Run("click " + Levels + "Level " + number, "wait 0.04");
        Assert.Equal(number + 1, Scene);
    }

    /// <summary>
    /// Drags a box from the palette to x on the play area's line.
    /// </summary>
    protected static void Drop(string box, float x)
    {
        Run("drag UI/GameScene/" + box + "Tool/" + box + " " + x + " 300");
    }
}
