// The host's part for the level scene, in place of the engine's editor and scene file: builds the level scene in
// code with blank placeholders and no art, runs its frames, and hands the scripts what a player would do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Start must run once before Do. Do and Status look the GamePlay object up again on every call, so
/// they keep working after the level reloads or is gone.
/// </summary>
public static class Host
{
    public const string Scene = "Level";

    // As the level-selection scene would: the car and level are saved, then the level scene loads.
    public static void Start(int car, int level)
    {
        // The loader must be registered before LoadLevel, which unloads every root object and then
        // calls Build. With no entry it only prints a message and the scene stays empty.
        Engine.AddScene(Scene, Build);
        PlayerPrefs.SetInt("car", car);
        PlayerPrefs.SetInt("CurrentLevel", level);
        Application.LoadLevel(Scene);
    }

    /// <summary>
    /// The parent is set before activation. A new object sits at the origin with no rotation, so
    /// keeping its world pose leaves its local pose at zero. An object made inactive here gets no
    /// Start or Update until it is shown.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static void Build()
    {
        var gp = Make("GamePlay");
        var game = gp.AddComponent<GamePlay>();
        gp.AddComponent<TrollyManagement>();
        gp.AddComponent<AudioSource>();
        gp.AddComponent<soundControll>();
        gp.AddComponent<ADadmob>();

        var canvas = Make("Canvas");
        // Fourteen panels, UI0 to UI13, sit under the canvas. Index 5 is the HUD whose children
        // Status reads, and index 10 holds the tutorial pages.
        game.UI = Enumerable.Range(0, 14).Select(i => Make("UI" + i, canvas)).ToArray();
        // These names must match the ones Label looks up, since Label takes the first child of
        // panel 5 with that name.
        foreach (var label in new[] { "P_txt", "parking_txt", "coin_txt", "Distance_mesh" }) Make(label, game.UI[5]).AddComponent<Text>();
        Make("CollisionSprite", game.UI[5]).AddComponent<Image>();
        var clock = Make("time_txt", game.UI[5]);
        clock.AddComponent<Text>();
        // The clock sits under panel 5, and the player loop skips behaviours whose object is
        // inactive in the hierarchy, so the countdown runs only while that panel shows.
        clock.AddComponent<timer>();
        game.UI[6].AddComponent<Image>();
        // Four texts share the name score_txt. GameObject.Find returns the first live one, so
        // Status reads the one in whichever of panels 0, 1, 2 or 4 is active first.
        foreach (int i in new[] { 0, 1, 2, 4 }) Make("score_txt", game.UI[i]).AddComponent<Text>();
        // Only the third page, tut2, starts active.
        game.tut = Enumerable.Range(0, 3).Select(i => Make("tut" + i, game.UI[10], i == 2)).ToArray();
        game.StartSprite = new[] { new Sprite { name = "count 2" }, new Sprite { name = "count 1" } };

        game._EnemyPosition = Make("EnemyPosition");
        // 34 markers lie on a grid of six columns 40 units apart, each turned a further 45
        // degrees. For example, marker 7 sits at x 40, z 40 with yaw 315, and marker 8 at x 80, z
        // 40 with yaw 0.
        for (int i = 0; i < 34; i++)
        {
            var marker = Make("marker" + i, game._EnemyPosition);
            marker.AddComponent<Renderer>();
            marker.transform.position = new Vector3(i % 6 * 40, 0, i / 6 * 40);
            marker.transform.rotation = Quaternion.Euler(0, i * 45 % 360, 0);
        }

        // Prefab marks the object as an asset. It and its children stay out of the live scene, so
        // they run no frames and Find cannot see them; only copies made by Instantiate take part.
        var explosion = Engine.Prefab(Make("explosion_asteroid"));
        game.Players = new GameObject[3];
        for (int c = 1; c <= 3; c++)
        {
            var car = Make("Car" + c);
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collider>();
            car.AddComponent<CarController>().enabled = false;
            car.AddComponent<CarAudio>().enabled = false;
            car.AddComponent<CarUserControl>().enabled = false;
            car.AddComponent<CarGameplay>().partical_prefab = explosion;
            Make("BackGate", car).AddComponent<BackGateMotion>();
            // Only the third vehicle carries a TruckTrolley4 child, 1 unit up and 6 back.
            if (c == 3) Make("TruckTrolley4", car).transform.localPosition = new Vector3(0, 1, -6);
            game.Players[c - 1] = Engine.Prefab(car);
        }
        game.AnimalPlayers = new GameObject[4];
        for (int a = 0; a < 4; a++)
        {
            var animal = Make("Animal" + a);
            animal.tag = "animalPark";
            animal.AddComponent<Rigidbody>();
            animal.AddComponent<CapsuleCollider>();
            var model = Make("model", animal);
            var walk = model.AddComponent<AnimalController>();
            walk.speed = 4;
            walk.anim = model.AddComponent<Animation>();
            game.AnimalPlayers[a] = Engine.Prefab(animal);
        }
        var spot = Make("ParkingArea");
        spot.AddComponent<Collider>();
        spot.AddComponent<ParkingTrigger>();
        // There is a single parking-spot prefab. EnemyContainer starts empty, and the park command
        // looks for its first active child.
        game.Enemy_ = new[] { Engine.Prefab(spot) };
        game.EnemyContainer = Make("EnemyContainer");

        game.Arrow = new[] { Make("Arrow", gp) };
        game.arrow = Make("arrow", game.Arrow[0]);
        var zone = Make("AnimalLoad");
        zone.AddComponent<Collider>();
        zone.AddComponent<Animalload>();
        zone.AddComponent<Trigger>();
        game.Camera = Make("Main Camera");
        game.Camera.transform.position = new Vector3(0, 8, -12);
        game.Camera.AddComponent<CameraFollow>().target = gp.transform;
        Make("Gate").AddComponent<back_gatemotion>();
        Make("RandomAd").AddComponent<RandomAd>();
        var water = Make("Water");
        water.tag = "water";
        water.AddComponent<Collider>();
        Make("Obstacle").tag = "collision";
    }

    /// <summary>
    /// Invariant culture makes 0.5 read the same on any machine. A malformed number throws
    /// FormatException, which Program reports as an unreadable command.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // One typed command, then a frame, then the status line.
    public static string Do(string line)
    {
        // A blank line gives no words, so FirstOrDefault yields null and only the status comes
        // back, with no frame run.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var game = (GamePlay)Object.FindObjectOfType(typeof(GamePlay));
        GameObject car = game ? game.PlayerVehicle : null;
        string said = null;
        // The commands above the guard work with no level loaded; every case after it needs the
        // GamePlay object.
        switch (w.FirstOrDefault())
        {
            case null: return Status();
            case "run":
                // For example, run 1 steps round(1 / 0.02) = 50 frames and skips the extra frame
                // below.
                Engine.Run(F(w[1]));
                return Status();
            case "axis":
                Engine.SetAxis("Horizontal", F(w[1]));
                Engine.SetAxis("Vertical", F(w[2]));
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "test":
                new GameObject("Test").AddComponent<Test>();
                break;
            case var _ when !game:
                return "no level is loaded; skipped: " + line;
            case "board":
                // This acts as if the player's animal walked into the load zone, by sending its
                // capsule collider as the trigger contact.
                said = Touch(GameObject.Find("AnimalLoad"), "OnTriggerEnter", game.PlayerAnimal.GetComponent<CapsuleCollider>(), "the load zone is gone");
                break;
            case "park":
                var spots = game.EnemyContainer.transform;
                // Takes the first child of the container that is itself active, in child order.
                var spot = Enumerable.Range(0, spots.childCount).Select(spots.GetChild).FirstOrDefault(t => t.gameObject.activeSelf);
                said = Touch(spot ? spot.gameObject : null, "OnTriggerEnter", car.GetComponent<Collider>(), "no parking spot is shown");
                break;
            case "hit":
                // A single contact at the car's own position takes the place of the physics
                // contact, with Obstacle, tagged collision, as the other object.
                var contact = new ContactPoint { point = car.transform.position };
                car.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("Obstacle"), contacts = new[] { contact } });
                break;
            case "water":
                car.SendMessage("OnTriggerEnter", GameObject.Find("Water").GetComponent<Collider>());
                break;
            case "roll":
                var e = car.transform.eulerAngles;
                // Keeps pitch and yaw and sets only the roll, in degrees.
                car.transform.eulerAngles = new Vector3(e.x, e.y, F(w[1]));
                break;
            default:
                // Any other word must name a public parameterless void method declared by GamePlay
                // itself. SendMessage then calls the same-named method on every behaviour of that
                // object.
                var button = typeof(GamePlay).GetMethod(w[0], Type.EmptyTypes);
                if (button == null || button.DeclaringType != typeof(GamePlay) || button.ReturnType != typeof(void))
                    return "unknown command; skipped: " + line;
                game.gameObject.SendMessage(w[0]);
                break;
        }
        // Each handled command is followed by one frame, so its effects show in the status line.
        Engine.Frame();
        return (said == null ? "" : said + "\n") + Status();
    }

    /// <summary>
    /// Returns the missing text when the target is absent or destroyed, and null after sending,
    /// which adds no line to Do's output.
    /// </summary>
    static string Touch(GameObject target, string message, object value, string missing)
    {
        if (!target) return missing;
        target.SendMessage(message, value);
        return null;
    }

    /// <summary>
    /// Gives the text of the panel's first child with that name; First throws when there is none.
    /// </summary>
    static string Label(GameObject panel, string name) =>
        Enumerable.Range(0, panel.transform.childCount).Select(panel.transform.GetChild)
            .First(t => t.gameObject.name == name).GetComponent<Text>().text;

    // Game time, visible panels, the HUD texts, seconds left, the score text and where the player is.
    public static string Status()
    {
        var game = (GamePlay)Object.FindObjectOfType(typeof(GamePlay));
        string t = $"t={Engine.time:0.00}";
        if (!game) return t + " scene " + Application.loadedLevelName + ": no level";
        var score = GameObject.Find("score_txt");
        // panels lists the indices of the active UI panels, for example 5,10 when the HUD and
        // tutorial show.
        return string.Join(" | ", t + " panels " + string.Join(",", Enumerable.Range(0, game.UI.Length).Where(i => game.UI[i].activeSelf)),
            Label(game.UI[5], "P_txt"), Label(game.UI[5], "parking_txt"), Label(game.UI[5], "Distance_mesh"),
            "coins " + Label(game.UI[5], "coin_txt"), $"{timer.timeLeft:0.0} s left",
            score ? score.GetComponent<Text>().text : "no score", "player at " + game.transform.position,
            $"back gate {Pitch(((BackGateMotion)Object.FindObjectOfType(typeof(BackGateMotion))).transform)}, gate {Pitch(GameObject.Find("Gate").transform)}");
    }

    // A gate's turn on X in degrees, from its local rotation.
    static string Pitch(Transform gate)
    {
        // A turn purely about X by angle a gives the quaternion (sin a/2, 0, 0, cos a/2), so twice
        // the atan2 returns a. The result, between -360 and 360, is wrapped into -180 to 180, so
        // 350 degrees reads -10. Turns about other axes are ignored.
        var q = gate.localRotation;
        double a = 2 * Math.Atan2(q.x, q.w) * 180 / Math.PI;
        return ((int)Math.Round(a > 180 ? a - 360 : a < -180 ? a + 360 : a)).ToString();
    }
}
