/*
 * Runs the game as a text session: after building the first scene, it reads one action a line from
 * standard input until input ends or the game calls Quit, and prints a status line after each.
 * Actions advance frames, call a parameterless method by reflection, press Escape, tilt the head,
 * or gaze at and tap a ghost. The gazed ghost is kept between actions.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scenes, runs frames of 1/60 s and takes one action a line from
/// standard input, printing a status line after each.
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f;
    static Ghost gazed;

    public static void Main()
    {
        Scenes.Register();
        EngineHost.Load("SplashEvritra");
        Console.WriteLine(Status());
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine(Act(line.Trim().Split(' ')) ? Status() : "unknown action: " + line);
        }
    }

    static bool Act(string[] words)
    {
        var live = Find<Ghost>();
        if (gazed != null && !live.Contains(gazed)) gazed = null;
        switch (words[0])
        {
            case "wait":
                // Wait runs its own frames and returns early: "wait 0.5" gives 30 frames of 1/60 s
                // and no extra step.
                EngineHost.Run(Number(words[1]), Frame);
                return true;
            case "click":
                // This picks the first active behaviour whose type has a public method of that
                // name with no parameters. If none has it, the action counts as unknown and no
                // frame runs.
                var button = Find<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(words[1], Type.EmptyTypes) != null);
                if (button == null) return false;
                button.GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(button, null);
                break;
            case "key":
                if (words[1] != "escape") return false;
                EngineHost.Press(KeyCode.Escape);
                break;
            case "look":
                Cardboard.SDK.HeadPose.Orientation = Quaternion.Euler(Number(words[1]), 0, 0);
                break;
            case "gaze":
                // "gaze off" clears the gaze. Otherwise this picks the active ghost whose headPos
                // lies closest to its own position, or null if no ghost is active.
                var nearest = words.ElementAtOrDefault(1) == "off" ? null : live.OrderBy(g => Vector3.Distance(g.headPos, g.transform.position)).FirstOrDefault();
                if (gazed != null && gazed != nearest) gazed.SetGazedAt(false);
                gazed = nearest;
                gazed?.SetGazedAt(true);
                break;
            case "tap":
                gazed?.ClickedGhost();
                break;
            default:
                return false;
        }
        // Every action but wait ends with one frame, so a pressed key is seen and its effects
        // reach the status line.
        EngineHost.Step(Frame);
        return true;
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static T[] Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    static string Status()
    {
        var menu = Find<MenuManager>().FirstOrDefault();
        var game = Find<GameScript>().FirstOrDefault();
        // The menu is checked first; if neither manager is active, only the scene name prints.
        if (menu != null)
            return $"Menu logo={(menu.evritraPowered.activeSelf ? "shown" : "hidden")} VRMode={MenuManager.VRMode}";
        if (game != null)
            return FormattableString.Invariant($"Game mode={game.mode} level={game.level} score={game.score} health={game.health} ghosts={Find<Ghost>().Length} orbs={Find<Orbs>().Length} over={game.panelGameOver.activeSelf} high={game.highScore}");
        return EngineHost.Scene;
    }
}
