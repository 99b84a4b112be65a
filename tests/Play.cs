using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static StringWriter log;

    // Starts a level as the example does, with fresh prefs (tutorial already seen), and runs it for a while:
    // by default past the countdown, into the animal phase.
    public static GamePlay Start(int car, int level, int coins = 0, Action prefs = null, double run = 3.2)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("VolumeLevel", 1);
        PlayerPrefs.SetInt("UIcheck", 6);
        PlayerPrefs.SetInt("Coin", coins);
        prefs?.Invoke();
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
        Console.SetOut(log = new StringWriter());
        Host.Start(car, level);
        Engine.Run(run);
        return Game;
    }

    public static GamePlay Game => (GamePlay)Object.FindObjectOfType(typeof(GamePlay));
    public static string Panels => string.Join(",", Enumerable.Range(0, Game.UI.Length).Where(i => Game.UI[i].activeSelf));
    public static string Score => GameObject.Find("score_txt").GetComponent<Text>().text;
    public static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;
    public static Vector3 Unit(Vector3 v) => v * (1 / v.magnitude);

    public static float Angle(Quaternion a, Quaternion b) =>
        (float)(2 * Math.Acos(Math.Min(1, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w))) * 180 / Math.PI);

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Do(c);
    }
}
