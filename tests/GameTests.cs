/*
 * Xunit facts that build the example's menu or race scene through Game, type characters into it
 * and then inspect the live objects that FindObjectsOfType returns. Every fact starts its own
 * scene with Game.Start, and the assembly attribute keeps facts from running side by side. Race
 * enters the race, Play types, Traps rewrites the level builder's fields through Game.Set, and
 * Cat, Sound and Y read back cats, audio sources and heights. The one piece of instance state is
 * left, which Stroke flips so cat 0's keys alternate.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GARTADOR.Tests
{
    using System;
    using System.Linq;
    using CameraControl;
    using Environment;
    using Example;
    using Management;
    using Player;
    using UnityEngine;
    using UnityEngine.UI;
    using Xunit;
    using Object = UnityEngine.Object;

    /// <summary>
    /// The jobs, played through the example's scenes with typed keys; the engine's state is
    /// static, so they run one at a time.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Side of the last stroke; xUnit makes a new instance for each fact, so it starts false
        /// and the first Stroke types a.
        /// </summary>
        private bool left;

        /// <summary>
        /// Each character goes to Game.Type in string order; an empty string types nothing.
        /// </summary>
        private static void Play(string keys)
        {
            foreach (char c in keys) { Game.Type(c); }
        }

        /// <summary>
        /// The tests index these arrays, so they rely on the order FindObjectsOfType gives back.
        /// </summary>
        private static T[] All<T>() where T : Component { return Object.FindObjectsOfType<T>(); }

        /// <summary>
        /// Index 0 is the cat steered with A and D, index 1 the one steered with J and K; a missing
        /// index throws.
        /// </summary>
        private static PlayerController Cat(int i) { return All<PlayerController>()[i]; }

        /// <summary>
        /// First throws InvalidOperationException when no audio source's game object has that name.
        /// </summary>
        private static AudioSource Sound(string name) { return All<AudioSource>().First(s => s.gameObject.name == name); }

        private static float Y(Component c) { return c.transform.position.y; }

        // From the menu into "Game", then through the countdown unless asked not to.
        private static void Race(Action beforeAwake = null, bool countdown = true)
        {
            // beforeAwake runs inside the game callback right after BuildGame, so a test can
            // change the built objects there, as the initial-tiles and squish facts do.
            Game.Start(game: () => { Game.BuildGame(); beforeAwake?.Invoke(); });
            // Without the countdown only two dots are typed; the countdown fact then types "a."
            // and "..", five dots in all, the same count as the countdown path.
            Play(countdown ? " ....." : " ..");
        }

        private static void Traps(float curve, float slipProbability = 0.7f)
        {
            // Curve 1 forces traps in, 0 holds them off, and 0.45, 0.55 and 0.85 probe the
            // thresholds in the time and spread facts; trapMaxXOffset is zeroed in every case.
            Game.Set(All<LevelBuilder>()[0], ("trapProbability", Game.Curve(0, curve)), ("slipProbability", slipProbability), ("trapMaxXOffset", 0.0f));
        }

        // Cat 1's next stroke, A and D in turn.
        private void Stroke() { Play((left = !left) ? "a" : "d"); }

        [Fact]
        public void MenuPulsesStartsTheGameTwoSecondsAfterSpaceAndQuitsOnEscape()
        {
            Game.Start();
            Text start = All<Text>()[0];
            Play(" ");
            // After space the start text switches to the ready message and its colour is no longer
            // white.
            Assert.Equal("Get ready...\n\nKitteh 1: A & D\nKitteh 2: J & K", start.text);
            Assert.NotEqual(Color.white, start.color);
            // One dot still leaves the Menu scene, the second one reaches Game, so the switch
            // falls between them.
            Play(".");
            Assert.Equal("Menu", Engine.SceneName);
            Play(".");
            Assert.Equal("Game", Engine.SceneName);

            Game.Start();
            Play("q");
            Assert.True(Application.hasQuit);
        }

        [Fact]
        public void CountdownFadesThenFreesTheCats()
        {
            // "a." leaves the countdown half faded and cat 0 unmoved; two more dots destroy it,
            // and a destroyed Unity object converts to false, so Assert.False passes.
            Race(countdown: false);
            CanvasGroup countdown = All<CanvasGroup>()[0];
            Play("a.");
            Assert.InRange(countdown.alpha, 0.2f, 0.8f);
            Assert.Equal(0, Cat(0).GetClimbDistance());
            Play("..");
            Assert.False(countdown);
            Play("a");
            Assert.True(Cat(0).GetClimbSpeed() > 0);
        }

        [Fact]
        public void StrokesClimbAndTheControllerReports()
        {
            Race();
            Play("adad");
            // Distance is at least 0.2 and at most a tenth of the cat's world height.
            Assert.InRange(Cat(0).GetClimbDistance(), 0.2f, Y(Cat(0)) / 10);
            Assert.True(Cat(0).GetClimbSpeed() > 0);
            Assert.Equal(PlayerMotor.PlayerState.Climbing, Cat(0).GetPlayerState());
            // Cat 1 got no J or K keys, so its distance stays zero.
            Assert.Equal(0, Cat(1).GetClimbDistance());
            Play("..");
            Assert.Equal(PlayerMotor.PlayerState.Idle, Cat(0).GetPlayerState());
        }

        [Fact]
        public void MastGrowsATileForEachTileFirstReached()
        {
            Race();
            // The race opens with six tiles; after climbing, the top tile sits at 2 * (count - 1),
            // so eight tiles put it at 14.
            Assert.Equal(6, All<MastTile>().Length);
            Play("adad.");
            int built = All<MastTile>().Length;
            Assert.True(built > 6);
            Assert.Equal(2.0f * (built - 1), All<MastTile>().Max(Y));
            // Cat 1 climbing as far only reaches tiles that already exist, so the count holds.
            Play("jkjk.");
            Assert.Equal(built, All<MastTile>().Length);
        }

        [Fact]
        public void SlipTrapSendsTheCatDownShakesAndSqueals()
        {
            Race();
            Traps(1, slipProbability: 1);
            // Stops at the first slip or after 40 strokes; the next assert fails if no slip came.
            for (int i = 0; i < 40 && Cat(0).GetPlayerState() != PlayerMotor.PlayerState.Slipping; i++) { Stroke(); }
            Assert.Equal(PlayerMotor.PlayerState.Slipping, Cat(0).GetPlayerState());
            Assert.True(Sound("Squeal").isPlaying);
            // Camera x differs from cat x at three decimals, which is the shake.
            Assert.NotEqual(Cat(0).transform.position.x, All<Camera>()[0].transform.position.x, 3);
            Play(".");
            Assert.True(Y(Cat(0)) < Cat(0).GetClimbDistance() * 10);
            // With slipProbability 1 every affector above height 10 must be a SlipAffector.
            Assert.All(All<PlayerAffector>().Where(t => Y(t) > 10), t => Assert.IsType<SlipAffector>(t));
        }

        [Fact]
        public void SlowTrapHalvesStrokesAndShakesWhileInside()
        {
            Race();
            // Slow traps only are placed on the tiles "ad" builds, then Traps(0) lowers the chance
            // for later tiles.
            Traps(1, slipProbability: 0);
            Play("ad");
            Traps(0);
            // Play bypasses Stroke, so left is reset here to make the next Stroke type a.
            left = false;
            SlowAffector trap = All<SlowAffector>().Last();
            for (int i = 0; i < 40 && !Sound("Squish").isPlaying; i++) { Stroke(); }
            Assert.True(Sound("Squish").isPlaying);
            Stroke();
            float slowed = Cat(0).GetClimbSpeed();
            Transform camera = All<Camera>()[0].transform;
            // Ten j presses give ten samples of the camera's distance from cat 0; the largest must
            // pass 0.3.
            Assert.True(Enumerable.Range(0, 10).Select(i => { Play("j"); return Math.Abs(camera.position.x - Cat(0).transform.position.x); }).Max() > 0.3f);
            // Climbs until cat 0 is one unit above the trap, then two dots let the shake settle.
            while (Y(Cat(0)) < Y(trap) + 1) { Stroke(); }
            Play("..");
            Assert.Equal(Cat(0).transform.position.x, camera.position.x, 2);
            Stroke();
            // One stroke outside the trap must give twice the speed measured inside it, to four
            // decimals.
            Assert.Equal(2 * slowed, Cat(0).GetClimbSpeed(), 4);
        }

        [Fact]
        public void CullerRidesWithTheLowestCatAndDestroysWhatItMeets()
        {
            Race();
            MastTile bottom = All<MastTile>()[0];
            // Each "ajdk" strokes both cats; at most 30 rounds, stopping once cat 1 reaches height
            // 12.
            for (int i = 0; i < 30 && Y(Cat(1)) < 12; i++) { Play("ajdk"); }
            ObjectCuller culler = All<ObjectCuller>()[0];
            Assert.Same(Y(Cat(0)) < Y(Cat(1)) ? Cat(0).transform : Cat(1).transform, culler.transform.parent);
            // The first tile has met the culler and been destroyed, while more than five tiles
            // remain.
            Assert.False(bottom);
            Assert.True(All<MastTile>().Length > 5);
        }

        [Fact]
        public void CameraFollowsZoomsOutWhileClimbingAndRestsAtTheOffset()
        {
            Race();
            Camera camera = All<Camera>()[0];
            for (int i = 0; i < 20; i++) { Stroke(); }
            float climbingSize = camera.orthographicSize;
            // Twenty strokes must push the orthographic size above 5.05.
            Assert.True(climbingSize > 5.05f);
            Assert.True(Math.Abs(camera.transform.position.y - Y(Cat(0))) < climbingSize);
            Play("..........");
            // Ten dots at rest put the camera 2.5 above the cat, to two decimals.
            Assert.Equal(Y(Cat(0)) + 2.5f, camera.transform.position.y, 2);
            Assert.True(camera.orthographicSize < climbingSize);
        }

        [Fact]
        public void SkyBlendsWithItsCatsClimb()
        {
            Race();
            for (int i = 0; i < 10; i++) { Stroke(); }
            SpriteRenderer[] skies = All<Sky>().Select(s => s.GetComponent<SpriteRenderer>()).ToArray();
            // Sky 0 goes from white to blue as cat 0's distance runs from 0 to 3, so distance 1.5
            // gives the halfway colour; sky 1 stays white because cat 1 never moved.
            Assert.Equal(Color.Lerp(Color.white, Color.blue, Cat(0).GetClimbDistance() / 3), skies[0].color);
            Assert.True(skies[0].color.r < 1);
            Assert.Equal(Color.white, skies[1].color);
        }

        [Fact]
        public void WavesBobScrollAndStayAtWorldXZero()
        {
            Race();
            Wave wave = All<Wave>()[0];
            Material material = wave.GetComponent<SpriteRenderer>().material;
            float height = wave.transform.localPosition.y, scroll = material.mainTextureOffset.x;
            Play(".");
            Assert.NotEqual(height, wave.transform.localPosition.y);
            Assert.NotEqual(scroll, material.mainTextureOffset.x);
            // The wave moves locally while its parent stays at world x 0.
            Assert.Equal(0, wave.transform.parent.position.x);
        }

        [Fact]
        public void FirstToTheDistanceWinsInItsColourAndAllStop()
        {
            Race();
            // At most 80 strokes, stopping as soon as the manager reports a win.
            for (int i = 0; i < 80 && !GameManager.Instance.IsGameWon; i++) { Stroke(); }
            Assert.Contains("Kitteh 1 wins", All<Text>().Select(t => t.text));
            Assert.Equal(Cat(0).Color, All<Image>()[0].color);
            Assert.True(Cat(0).GetClimbDistance() >= 3);
            // A stroke after the win must leave the speed at zero.
            Stroke();
            Assert.Equal(0, Cat(0).GetClimbSpeed());
        }

        [Fact]
        public void PlayAgainReloadsTheGameAndMainMenuLoadsTheMenu()
        {
            Race();
            PlayerController cat = Cat(0);
            // A zero winning distance lets the next dot end the race with no climbing.
            Game.Set(All<DistanceWinCondition>()[0], ("distanceToWin", 0.0f));
            Play(".p.");
            Assert.Equal("Game", Engine.SceneName);
            // The old cat is destroyed by the reload, so it converts to false.
            Assert.False(cat);
            Assert.Equal("Ready...", All<Text>()[0].text);
            // The reloaded scene has a new win condition, so the distance is zeroed again.
            Game.Set(All<DistanceWinCondition>()[0], ("distanceToWin", 0.0f));
            Play(".m.");
            Assert.Equal("Menu", Engine.SceneName);
        }

        [Fact]
        public void InitialTilesAreBuiltWithoutTraps()
        {
            Race(() => Traps(1), countdown: false);
            Assert.Equal(6, All<MastTile>().Length);
            // Even with traps forced before the scene starts, the six starting tiles carry a
            // single affector, at height 10.
            Assert.Equal(10, Y(Assert.Single(All<PlayerAffector>())));
        }

        [Fact]
        public void TrapsComeOnceTheCatsSpreadApart()
        {
            Race();
            Traps(0.85f);
            int early = All<PlayerAffector>().Length;
            // "ajdkajdk" keeps the cats level, so no affector is added; twelve strokes of cat 0
            // alone pull it ahead and traps follow.
            Play("ajdkajdk");
            Assert.Equal(early, All<PlayerAffector>().Length);
            for (int i = 0; i < 12; i++) { Stroke(); }
            Assert.True(All<PlayerAffector>().Length > early);
        }

        [Fact]
        public void TimeBringsTrapsButNoFurtherThanTheCap()
        {
            Race();
            // After sixty dots with the cats level, traps appear at 0.55 but not at 0.45.
            Play(new string('.', 60));
            Traps(0.45f);
            int early = All<PlayerAffector>().Length;
            Play("ajdkajdk");
            Assert.Equal(early, All<PlayerAffector>().Length);
            Traps(0.55f);
            Play("ajdkajdk");
            Assert.True(All<PlayerAffector>().Length > early);
        }

        [Fact]
        public void WinGoesToTheFirstCatInListOrderAndStopsTheOthers()
        {
            Race();
            // Cat 1 makes six strokes and cat 0 one, so cat 1 leads, yet cat 0, earlier in the
            // list, wins once the distance is zero.
            Play("jkjkjka");
            Assert.True(Cat(1).GetClimbDistance() > Cat(0).GetClimbDistance());
            Game.Set(All<DistanceWinCondition>()[0], ("distanceToWin", 0.0f));
            Play(".");
            Assert.Contains("Kitteh 1 wins", All<Text>().Select(t => t.text));
            Play("jd");
            Assert.Equal(0, Cat(0).GetClimbSpeed());
            Assert.Equal(0, Cat(1).GetClimbSpeed());
        }

        [Fact]
        public void CullerMovesToTheLowestCatAndATieGoesToTheEarlier()
        {
            Race();
            Transform culler = All<ObjectCuller>()[0].transform;
            // At the start both cats are level and index 0 holds the culler; "ad" lifts cat 0 so
            // it moves to cat 1, and six J/K strokes bring it back.
            Assert.Equal(0, GameManager.Instance.LowestPlayerIndex);
            Assert.Same(Cat(0).transform, culler.parent);
            Play("ad");
            Assert.Same(Cat(1).transform, culler.parent);
            Play("jkjkjk");
            Assert.Equal(0, GameManager.Instance.LowestPlayerIndex);
            Assert.Same(Cat(0).transform, culler.parent);
        }

        [Fact]
        public void StrokesMustAlternateSides()
        {
            Race();
            Play("a");
            float stroke = Cat(0).GetClimbSpeed();
            Play("a");
            // A repeated a gives less speed than the first stroke, and d restores exactly the
            // first stroke's speed.
            Assert.True(Cat(0).GetClimbSpeed() < stroke);
            Play("d");
            Assert.Equal(stroke, Cat(0).GetClimbSpeed());
        }

        [Fact]
        public void SquishOnlyWhenEnteringASlowTrapMovingUp()
        {
            Race(() =>
            {
                // The trigger is placed on cat 0 at build time, so the cat overlaps it without
                // moving up, and Squish stays silent.
                var trap = new GameObject("Slow trap");
                trap.AddComponent<Collider>().isTrigger = true;
                trap.AddComponent<SlowAffector>();
                trap.transform.position = Cat(0).transform.position;
            }, countdown: false);
            Assert.False(Sound("Squish").isPlaying);
        }

        [Fact]
        public void InputTellsOnlyOfChanges()
        {
            Race();
            int changes = 0;
            // The handler is added after Race, so only changes from "a." are counted.
            Cat(0).GetComponent<KeyboardInput>().HorizontalInputChanged += () => changes++;
            Play("a.");
            Assert.Equal(2, changes);
        }

        [Fact]
        public void MenuWithoutStartTextStillStartsTheGame()
        {
            // The menu's startText is nulled, and " .." must still reach the Game scene.
            Game.Start(() => { Game.BuildMenu(); Game.Set(All<MenuManager>()[0], ("startText", null)); });
            Play(" ..");
            Assert.Equal("Game", Engine.SceneName);
        }
    }
}
