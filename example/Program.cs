/*
 * Drives the game from the console. Main loads the scene named by the first argument, or Level1 if
 * there is none, and prints the screen. It then reads the commands "click X Y", "wait SECONDS" or
 * "quit", and prints the screen again after each valid one. Start installs Build as the engine's
 * scene builder before loading, so later loads that the scripts request also go through Build.
 * Every step advances one fixed 0.1 s frame. Screen reads the manager's fields and each
 * Character-tagged object's children by index and name, so it depends on the child order that
 * Character creates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: builds the scenes in code, reads the player's clicks and waits, runs
/// frames on the engine stand-in and prints the screen.
/// </summary>
public static class Program
{
    const float Frame = 0.1f;
    /// <summary>
    /// Holds the manager from the last Level1 or Robot build. After another scene loads it stays
    /// set, but its implicit bool becomes false because Load marks every object destroyed, so
    /// Screen then leaves out the manager line.
    /// </summary>
    static gameManager game;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Level1");
        Console.WriteLine(Screen());
        // The loop stops at the end of input or at a line that is exactly quit once trimmed.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Numbers are parsed with the invariant culture, so "1.5" reads the same on every
            // locale. A malformed command prints the usage and skips the screen.
            if (words.Length == 3 && words[0] == "click" && Number(words[1], out float x) && Number(words[2], out float y))
                Click(x, y);
            else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out float seconds))
                Wait(seconds);
            else
            {
                Console.WriteLine("commands: click X Y | wait SECONDS | quit");
                continue;
            }
            Console.WriteLine(Screen());
        }
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        // BuildScene must be set before Load, because Load calls it at once. It is also used for
        // any load that a script requests later through SceneManager.LoadScene, which runs at the
        // end of Step.
        Engine.BuildScene = Build;
        Engine.Load(scene);
        // This first frame gives every built script its Start and one Update before the first
        // screen is printed.
        Engine.Step(Frame);
    }

    /// <summary>A left click at that screen point, then one frame.</summary>
    public static void Click(float x, float y)
    {
        Engine.Click(x, y);
        // The click flag holds for this one Step only, because Step clears it after Update and the
        // coroutines.
        Engine.Step(Frame);
    }

    public static void Wait(float seconds)
    {
        // The wait is rounded to whole frames. For example, 0.25 s gives Math.Round(2.5) = 2
        // frames (half rounds to even), while 0.04 s or a negative time gives no frames.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Engine.Step(Frame);
    }

    public static string Screen()
    {
        var lines = new List<string> { FormattableString.Invariant($"scene {Engine.Scene} at {Time.time} s") };
        // This is the Object bool operator: it is false before any Level1 or Robot build and after
        // a load drops the manager.
        if (game)
            lines.Add(FormattableString.Invariant($"background {game.backgroundCircuit.color}, music good {game.musicGood.volume} neutral {game.musicNeutral.volume} bad {game.musicBad.volume}{(game.musicBad.mute ? " muted" : "")}, countdown '{game.countDownText.text}', stage clear size {game.StageClearText.GetComponent<Text>().fontSize}"));
        foreach (GameObject c in GameObject.FindGameObjectsWithTag("Character"))
        {
            Transform t = c.transform;
            TextMeshPro status = t.GetChild(1).GetComponent<TextMeshPro>();
            lines.Add(FormattableString.Invariant($"  {t.GetChild(2).GetComponent<TextMeshPro>().text} at {t.position}: {status.text} {status.faceColor}, line {t.Find("Collider").GetComponent<SpriteRenderer>().color}, sprite {t.Find("Sprite").localScale.x}"));
        }
        return string.Join("\n", lines);
    }

    /// <summary>Builds Level1, Robot and GameOver as their scenes set them up; any other scene is empty.</summary>
    static void Build(string scene)
    {
        if (scene == "GameOver")
            new GameObject("SceneSwitcher").AddComponent<switchScene>();
        if (scene != "Level1" && scene != "Robot")
            return;
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        GameObject manager = new GameObject("GameManager");
        game = manager.AddComponent<gameManager>();
        // Every Level1 or Robot build gets the same next scene and a 20 s limit.
        game.nextScene = "Level2";
        game.timeLimit = 20;
        game.musicGood = new GameObject("MusicGood").AddComponent<AudioSource>();
        game.musicNeutral = new GameObject("MusicNeutral").AddComponent<AudioSource>();
        game.musicBad = new GameObject("MusicBad").AddComponent<AudioSource>();
        game.backgroundCircuit = new GameObject("Background").AddComponent<SpriteRenderer>();
        game.StageClearText = new GameObject("StageClearText");
        game.StageClearText.AddComponent<Text>();
        game.countDownText = new GameObject("CountDown").AddComponent<Text>();

        Character("Bolt", -4, "Ada", "");
        GameObject ada = Character("Ada", -2, "Bolt", "");
        Character("Cog", 0, "Bolt", "Ada");
        Character("Dot", 6, "", "");
        Character("Echo", 8, "", "Dot");

        // Robot adds MoveRobot and preselects Ada in place of objectSelect. Level1 gets
        // objectSelect with its two clips.
        if (scene == "Robot")
        {
            manager.AddComponent<MoveRobot>();
            game.selectedObject = ada;
        }
        else
        {
            objectSelect select = manager.AddComponent<objectSelect>();
            select.select1 = new AudioClip("select1");
            select.select2 = new AudioClip("select2");
        }
        game.source = manager.AddComponent<AudioSource>();
        game.winFanfare = new AudioClip("winFanfare");
    }

    /// <summary>A character and its children; neighbours are named in a list split by spaces.</summary>
    static GameObject Character(string name, float x, string incompatible, string compatible)
    {
        // Children are added in the order Sprite, Status, Name, Collider, Room. Screen reads
        // Status and Name as children 1 and 2, so this order must not change.
        GameObject character = new GameObject(name) { tag = "Character" };
        character.transform.position = new Vector3(x, 0, 0);
        // This 1.5-unit square on the character itself is what a click's ray can hit. The camera
        // at z -10 puts it 10 units ahead of the ray.
        character.AddComponent<Collider>().size = new Vector3(1.5f, 1.5f, 0);
        character.AddComponent<CharStatus>();
        Child(character, "Sprite").AddComponent<SpriteRenderer>().transform.localScale = new Vector3(1.7f, 1.7f, 1);
        Child(character, "Status").AddComponent<TextMeshPro>();
        Child(character, "Name").AddComponent<TextMeshPro>();
        GameObject line = Child(character, "Collider");
        line.AddComponent<SpriteRenderer>();
        // Two 3-wide lines touch when their centres are less than (3 + 3) / 2 = 3 apart.
        // Characters 2 apart touch, and 6 apart do not.
        line.AddComponent<Collider2D>().size = new Vector3(3, 1, 0);
        DetectCollisions detect = line.AddComponent<DetectCollisions>();
        // RemoveEmptyEntries turns an empty string into an empty list.
        detect.incompatibleChars = new List<string>(incompatible.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        detect.compatibleChars = new List<string>(compatible.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        GameObject room = Child(character, "Room");
        room.tag = "MoveArea";
        // A 3-wide line overlaps this 5-wide room when their centres are less than (3 + 5) / 2 = 4
        // apart. For example, Bolt's line at -4 reaches Ada's room at -2.
        room.AddComponent<Collider2D>().size = new Vector3(5, 1, 0);
        return character;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
