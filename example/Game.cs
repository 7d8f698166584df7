/*
 * Runs the game from the console: Main loads the menu through Start, then reads lines of typed
 * characters and passes each one to Type until the application quits, printing Status once per
 * line. Start registers the second cat's axis and gives Engine the two scene builders. BuildMenu
 * and BuildGame create each scene's objects with Make, Prefab and Curve. Set then writes the
 * scripts' serialized fields by name through reflection, as a scene file would. Type turns a
 * character into a key press, a win-screen button or an idle second, and then runs 6 frames, or 60
 * for '.'.
 */
namespace GARTADOR.Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using CameraControl;
    using Environment;
    using Management;
    using Player;
    using UnityEngine;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Does the engine's part: builds the menu (scene 0) and "Game" (scene 1) in code, as the
    /// engine would load them, and runs frames from the typed keys.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Only these six characters press keys, with 'q' sending Escape; any other character apart
        /// from '.', 'p' and 'm' is dropped by Type without running a frame.
        /// </summary>
        private static readonly Dictionary<char, KeyCode> keys = new Dictionary<char, KeyCode>
        {
            ['a'] = KeyCode.A, ['d'] = KeyCode.D, ['j'] = KeyCode.J, ['k'] = KeyCode.K, [' '] = KeyCode.Space, ['q'] = KeyCode.Escape,
        };

        public static void Main()
        {
            // This must come before the loop, because Engine.Start resets time, the quit flag and
            // input before it builds scene 0.
            Start();
            string line;
            // The loop also ends at the end of input, when ReadLine returns null.
            while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            {
                // Once a character quits the application partway through a line, TakeWhile drops
                // the rest of that line.
                foreach (char c in line.TakeWhile(c => !Application.hasQuit)) { Type(c); }
                Console.WriteLine(Status());
            }
        }

        /// <summary>
        /// Loads the menu; either scene's building may be given instead of the game's own.
        /// </summary>
        public static void Start(Action menu = null, Action game = null)
        {
            // The game's input settings add cat 2's axis beside the engine's Horizontal (A/D).
            Input.axes["Horizontal2"] = (KeyCode.J, KeyCode.K);
            // The order of the pairs sets the build indexes, Menu 0 and Game 1, so scenes can be
            // loaded by either index or name.
            Engine.Start(("Menu", menu ?? BuildMenu), ("Game", game ?? BuildGame));
        }

        /// <summary>
        /// One typed character: a key pressed for a frame, or a click on the shown win screen,
        /// then 0.1 s; '.' lets 1 s pass. Other characters are ignored.
        /// </summary>
        public static void Type(char c)
        {
            // This checks InstanceExists first because Instance is null in the menu scene, and
            // also after the manager is destroyed.
            bool won = GameManager.InstanceExists && GameManager.Instance.IsGameWon;
            // 'p' and 'm' count only while the game is won; at other times they miss the key table
            // and return without running any frames.
            if (c == 'p' && won) { GameManager.Instance.PlayAgain(); }
            else if (c == 'm' && won) { GameManager.Instance.MainMenu(); }
            else if (keys.ContainsKey(c)) { Input.Press(keys[c]); }
            else if (c != '.') { return; }
            // A frame is 1/60 s, so 6 frames make 0.1 s and 60 make 1 s; a pressed key is seen
            // only in the first frame, because Engine.Frame clears input as it ends.
            for (int frame = 0; frame < (c == '.' ? 60 : 6); frame++) { Engine.Frame(); }
        }

        public static string Status()
        {
            // FindObjectsOfType skips inactive objects, so the win screen's texts are listed only
            // after it has been activated.
            var texts = Object.FindObjectsOfType<Text>().Select(t => " \"" + t.text.Replace("\n", " / ") + "\"");
            var cats = Object.FindObjectsOfType<PlayerController>().Select(p => string.Format(" | {0}: climbed {1:0.00}, speed {2:0.00}, {3}",
                p.CatName, p.GetClimbDistance(), p.GetClimbSpeed(), p.GetPlayerState()));
            // For example, the menu prints: [Menu] "Kitteh climb /  / Space: start, Escape: quit".
            return "[" + Engine.SceneName + "]" + string.Concat(texts) + string.Concat(cats);
        }

        public static void BuildMenu()
        {
            var title = new GameObject("Start text");
            title.AddComponent<Text>().text = "Kitteh climb\n\nSpace: start, Escape: quit";
            title.AddComponent<PulseTextColour>();
            // Each name must match a field exactly, or GetField returns null and SetValue throws a
            // NullReferenceException.
            Set(new GameObject("Menu").AddComponent<MenuManager>(), ("startText", title.GetComponent<Text>()));
        }

        public static void BuildGame()
        {
            // The cats start 1 apart at x = -0.5 and 0.5; cat 1 reads A/D on Horizontal, and cat 2
            // reads J/K on the Horizontal2 axis that Start adds.
            var cats = new List<PlayerController> { Cat("Kitteh 1", -0.5f, "Horizontal", new Color(1, 0.6f, 0.2f)), Cat("Kitteh 2", 0.5f, "Horizontal2", new Color(0.5f, 0.5f, 0.5f)) };
            var winUI = new GameObject("Win screen");
            Image winImage = winUI.AddComponent<Image>();
            Text winText = Make("Win text", winUI.transform).AddComponent<Text>();
            Make("Play again", winUI.transform).AddComponent<Text>().text = "Play again (p)";
            Make("Main menu", winUI.transform).AddComponent<Text>().text = "Main menu (m)";
            // Deactivated here so that the win screen's scripts are not awoken after the build and
            // its texts stay out of Status until it is shown.
            winUI.SetActive(false);
            var manager = new GameObject("Game manager");
            Set(manager.AddComponent<DistanceWinCondition>(), ("distanceToWin", 3.0f));
            Set(manager.AddComponent<GameManager>(), ("players", cats), ("winUI", winUI), ("winText", winText), ("winImage", winImage));

            // Prefabs stay out of the scene's object list and get no calls; only the copies made
            // from them by Instantiate join the scene.
            GameObject slip = Prefab("Slip trap", new Vector3(1, 1, 1)), slow = Prefab("Slow trap", new Vector3(1, 1, 1));
            slip.AddComponent<SlipAffector>();
            slow.AddComponent<SlowAffector>();
            // The decal prefab has zero size, so it gets no trigger box; the 4×2×1 mast-tile
            // trigger is what calls BuildNext when a cat enters it.
            Set(new GameObject("Level builder").AddComponent<LevelBuilder>(),
                ("decals", new[] { Prefab("Decal", Vector3.zero) }), ("traps", new[] { slow }), ("slipTraps", new[] { slip }),
                ("mastTiles", new[] { new Sprite() }), ("mastTile", Prefab("Mast tile", new Vector3(4, 2, 1)).AddComponent<MastTile>()),
                ("startingPosition", new GameObject("Mast start").transform), ("initialBuildNumber", 5), ("buildHeight", 2.0f),
                ("trapMaxXOffset", 1.5f), ("decalProbability", Curve(0, 0, 0.7f, 0, 0.8f, 1, 1, 1)), ("trapProbability", Curve(0, 0, 1, 1)),
                ("timeTrapProbability", 30.0f), ("sqrDistanceProbability", 25.0f));

            // The physics step pairs a trigger only with a box that has a Rigidbody on it or a
            // parent, so this flat box meets the cats and no other plain trigger.
            GameObject culler = Make("Culler", null, new Vector3(0, -10, 0));
            Collider cullerBox = culler.AddComponent<Collider>();
            cullerBox.isTrigger = true;
            cullerBox.size = new Vector3(10, 1, 10);
            culler.AddComponent<ObjectCuller>();

            var countdown = new GameObject("Countdown");
            countdown.AddComponent<CanvasGroup>();
            countdown.AddComponent<Text>().text = "Ready...";
            countdown.AddComponent<LiveShortly>();
        }

        /// <summary>
        /// Builds one cat with its own camera, and the sky and waves under that camera, then
        /// returns the controller for the manager's players list.
        /// </summary>
        private static PlayerController Cat(string name, float x, string axis, Color color)
        {
            GameObject cat = Make(name, null, new Vector3(x, 0, 0));
            cat.AddComponent<Rigidbody>();
            cat.AddComponent<Collider>();
            // Components can be added in any order, because Load awakes every object only after
            // the whole build has run.
            cat.AddComponent<PlayerMotor>();
            Set(cat.AddComponent<KeyboardInput>(), ("horizontalKeyName", axis));
            GameObject camera = Make(name + " camera", null, new Vector3(x, 0, -10));
            PlayerController player = Set(cat.AddComponent<PlayerController>(), ("catName", name), ("color", color), ("followCamera", camera.AddComponent<Camera>()),
                ("squeels", Sounds("Squeal", cat)), ("squishes", Sounds("Squish", cat)));
            Set(camera.AddComponent<TrackGameObject>(), ("TrackWhat", cat.transform));
            camera.AddComponent<CameraShake>();
            camera.AddComponent<CameraSway>();

            // Make sets world positions after parenting, so with the camera at (x, 0, -10) the
            // sky's local offset is (0, 0, 20) and the waves' offset is (0, -4, 10).
            GameObject sky = Make("Sky", camera.transform, new Vector3(x, 0, 10));
            sky.AddComponent<SpriteRenderer>();
            Set(sky.AddComponent<Sky>(), ("player", player), ("darkestDistance", 3.0f));
            GameObject waves = Make("Waves", camera.transform, new Vector3(x, -4, 0));
            waves.AddComponent<WaveParent>();
            GameObject wave = Make("Wave", waves.transform, new Vector3(x, -4, 0));
            wave.AddComponent<SpriteRenderer>();
            // The first curve rises from 0 to 1 and falls back to 0 over 2 s, matching
            // verticlePeriod; the second climbs from 0 to 1 over 4 s, matching scrollingPeriod.
            Set(wave.AddComponent<Wave>(), ("verticlePeriod", 2.0f), ("scrollingPeriod", 4.0f), ("verticleMagnitude", 0.5f),
                ("verticleMovement", Curve(0, 0, 1, 1, 2, 0)), ("scrollingMovement", Curve(0, 0, 4, 1)));
            return player;
        }

        private static List<AudioSource> Sounds(string name, GameObject cat)
        {
            return new List<AudioSource> { Make(name, cat.transform, cat.transform.position).AddComponent<AudioSource>() };
        }

        private static GameObject Make(string name, Transform parent, Vector3 position = default)
        {
            var made = new GameObject(name);
            // The parent is set before the position, so the given position is a world position;
            // with a null parent the local and world positions are the same.
            made.transform.SetParent(parent);
            made.transform.position = position;
            return made;
        }

        // An asset outside the scene with a blank sprite and, given a size, a trigger box.
        private static GameObject Prefab(string name, Vector3 triggerSize)
        {
            var prefab = new GameObject(name, true);
            prefab.AddComponent<SpriteRenderer>().sprite = new Sprite();
            // A zero size means the object gets a sprite only, with no collider.
            if (triggerSize == Vector3.zero) { return prefab; }
            Collider box = prefab.AddComponent<Collider>();
            box.isTrigger = true;
            box.size = triggerSize;
            return prefab;
        }

        public static AnimationCurve Curve(params float[] timesAndValues)
        {
            // The numbers are read as time/value pairs, so the count must be even: an odd last
            // chunk holds one number, and k[1] throws.
            return new AnimationCurve(timesAndValues.Chunk(2).Select(k => new Keyframe(k[0], k[1])).ToArray());
        }

        /// <summary>
        /// Sets serialized fields by name, as the engine does from a scene's file.
        /// </summary>
        public static T Set<T>(T target, params (string name, object value)[] fields)
        {
            foreach (var (name, value) in fields)
            {
                // GetField also finds public and protected fields inherited from base classes, but
                // not private ones declared there; a value whose type does not match the field
                // makes SetValue throw.
                target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            }
            return target;
        }
    }
}
