/*
 * Drives whole levels through the Play helper and checks what the game shows after each step. The
 * steps covered are the countdown, the animal phase, boarding the car, parking, the timer,
 * crashes, pause and scene changes. Each test begins with Play.Start, which wipes PlayerPrefs and
 * the log, so no test depends on an earlier one. The commands then go to Host.Do in the order they
 * are listed. Panels are compared as the comma-joined indices of the active UI entries, so "5,13"
 * means exactly UI[5] and UI[13] are on.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class JobsTests
{
    [Fact]
    public void LevelStart_PlacesCarSpotAndAnimal_ThenCountsDownIntoTheAnimalPhase()
    {
        // A run of 1.2 s stops the level inside the countdown, unlike the default 3.2 s, which
        // goes past it.
        var game = Play.Start(2, 3, run: 1.2);
        var car = game.PlayerVehicle.transform;
        Assert.Equal("Car2(Clone)", car.gameObject.name);
        // For car 2 on level 3, the car sits on child 2 of _EnemyPosition and the parking spot on
        // child 14.
        Assert.True(Play.Near(game._EnemyPosition.transform.GetChild(2).position, car.position));
        Assert.Equal("Animal2(Clone)", game.PlayerAnimal.name);
        // The animal stands 20 units behind the car, measured along the car's own rotation rather
        // than world axes.
        Assert.True(Play.Near(car.position + car.rotation * new Vector3(0, 0, -20), game.PlayerAnimal.transform.position));
        // All 34 position markers must keep their renderers off.
        Assert.All(Enumerable.Range(0, 34), i => Assert.False(game._EnemyPosition.transform.GetChild(i).GetComponent<Renderer>().enabled));
        var spot = game.EnemyContainer.transform.GetChild(0);
        Assert.Equal(1, game.EnemyContainer.transform.childCount);
        Assert.True(Play.Near(game._EnemyPosition.transform.GetChild(14).position, spot.position));
        // The single spot exists from the start but stays hidden until the second countdown step.
        Assert.False(spot.gameObject.activeSelf);
        // During the countdown only UI[6] is on, showing the first start sprite.
        Assert.Equal("6", Play.Panels);
        Assert.Same(game.StartSprite[0], game.UI[6].GetComponent<Image>().overrideSprite);
        Assert.True(game.GetComponent<ADadmob>().loaded);

        Play.Do("run 1");
        Assert.Same(game.StartSprite[1], game.UI[6].GetComponent<Image>().overrideSprite);
        Assert.True(spot.gameObject.activeSelf);
        // At 3.2 s of total play the countdown is over and only the game panels 5 and 13 remain.
        Play.Do("run 1");
        Assert.Equal("5,13", Play.Panels);
        Assert.Contains("Life : 3 | P : 1 | LEVEL : 3 | coins 0", Host.Status());
        // The range allows 0.2 s of slack on the timer.
        Assert.InRange(timer.timeLeft, 81.8f, 82f);
        var gate = (BackGateMotion)Object.FindObjectOfType(typeof(BackGateMotion));
        Assert.True(gate.doorOpenOnStart);
        // Four more seconds clear the gate's doorOpenOnStart flag.
        Play.Do("run 4");
        Assert.False(gate.doorOpenOnStart);
    }

    [Fact]
    public void Tutorial_ShowsThePhaseOverlayOnLevelOneUntilDismissedSixTimes()
    {
        // The prefs callback runs after Play.Start's defaults, so it overrides UIcheck 6. With
        // UIcheck at 5, the overlay UI[10] and tut[2] show.
        var game = Play.Start(1, 1, prefs: () => PlayerPrefs.SetInt("UIcheck", 5));
        Assert.Equal("5,10,13", Play.Panels);
        Assert.True(game.tut[2].activeSelf);
        Play.Do("board");
        // Boarding swaps the overlay content to tut[1], next to panels 5 and 9.
        Assert.Equal("5,9,10", Play.Panels);
        Assert.Equal(new[] { false, true, false }, game.tut.Select(t => t.activeSelf));
        // Dismissing raises UIcheck from 5 to 6 and hides UI[10].
        Play.Do("hideTutorial");
        Assert.Equal(6, PlayerPrefs.GetInt("UIcheck"));
        Assert.Equal("5,9", Play.Panels);

        // With UIcheck 0 and Controller 1, boarding shows tut[0] instead.
        game = Play.Start(1, 1, prefs: () => { PlayerPrefs.SetInt("UIcheck", 0); PlayerPrefs.SetInt("Controller", 1); });
        Play.Do("board");
        Assert.Equal(new[] { true, false, false }, game.tut.Select(t => t.activeSelf));
        // With the default UIcheck of 6, no overlay appears at all.
        Play.Start(1, 1);
        Assert.Equal("5,13", Play.Panels);
    }

    [Fact]
    public void WalkTheAnimal_MovesAlongItsHeadingAndTurnsByTheSidewaysInput()
    {
        var game = Play.Start(1, 2);
        var animal = game.PlayerAnimal.transform;
        var start = animal.position;
        var heading = animal.rotation * Vector3.forward;
        // Half forward input held for 0.98 s moves the animal 2 units along its starting heading,
        // within Play.Near's 1e-3 tolerance.
        Play.Do("axis 0 0.5", "run 0.98");
        Assert.True(Play.Near(start + heading * 2, animal.position));
        // The GamePlay object follows the animal to the same position.
        Assert.True(Play.Near(animal.position, game.transform.position));
        var anim = animal.GetChild(0).GetComponent<Animation>();
        Assert.True(anim.IsPlaying("Walk"));
        Assert.Equal(1.5f, anim["Walk"].speed);

        var yaw = animal.eulerAngles.y;
        // Sideways input 3 for 0.18 s turns the animal 30 degrees. Zero input afterwards brings
        // back Idle.
        Play.Do("axis 3 0", "run 0.18", "axis 0 0");
        Assert.Equal(yaw + 30, animal.eulerAngles.y, 2);
        Assert.True(anim.IsPlaying("Idle"));
    }

    [Fact]
    public void BoardTheAnimal_SwitchesToTheCarPhaseWithTheAnimalOnTheTrolley()
    {
        // A 7.2 s run puts the level well into the animal phase before boarding.
        var game = Play.Start(3, 1, run: 7.2);
        var zone = GameObject.Find("AnimalLoad");
        Play.Do("board");
        Assert.Contains("trigger enter", Play.log.ToString());
        Assert.Equal("5,9", Play.Panels);
        Assert.True(game.Arrow[0].activeSelf);
        Assert.False(((MonoBehaviour)game.PlayerAnimal.transform.GetChild(0).GetComponent("AnimalController")).enabled);
        // GamePlay itself is reparented under the vehicle.
        Assert.Same(game.PlayerVehicle.transform, game.transform.parent);
        // For car 3 the animal rides on TruckTrolley4, a child of the vehicle, with its Rigidbody
        // removed.
        Assert.Equal("TruckTrolley4", game.PlayerAnimal.transform.parent.gameObject.name);
        Assert.Same(game.PlayerVehicle.transform, game.PlayerAnimal.transform.parent.parent);
        Assert.Null(game.PlayerAnimal.GetComponent<Rigidbody>());
        Assert.Equal(2, PlayerPrefs.GetInt("camera"));
        Assert.True(zone.activeSelf);
        // The AnimalLoad zone survives until half a second after boarding.
        Play.Do("run 0.5");
        Assert.False(zone.activeSelf);
    }

    [Fact]
    public void BackGates_OpenForFourSeconds_StayPut_ThenCloseOnBoarding()
    {
        Play.Start(1, 1);
        var gate = ((BackGateMotion)Object.FindObjectOfType(typeof(BackGateMotion))).transform;
        var swing = GameObject.Find("Gate").transform;
        Play.Do("run 4");
        // Play.Angle returns the angle in degrees between two rotations as 2·acos|dot|, so q and
        // −q count as equal. At this point the gate is within 15° of −130° about x.
        Assert.InRange(Play.Angle(gate.localRotation, Quaternion.Euler(-130, 0, 0)), 0, 15);
        var open = gate.localRotation;
        Play.Do("run 1");
        // Exact equality shows the open gate no longer moves.
        Assert.Equal(open, gate.localRotation);
        // Boarding plus four seconds bring the gate back near identity and turn the "Gate" object
        // to 140° about x in world space.
        Play.Do("board", "run 4");
        Assert.InRange(Play.Angle(gate.localRotation, Quaternion.identity), 0, 15);
        Assert.InRange(Play.Angle(swing.rotation, Quaternion.Euler(140, 0, 0)), 0, 5);

        // Boarding while the gate still opens closes it; a gate on a turned parent settles at 140 to that parent.
        Play.Start(1, 1);
        gate = ((BackGateMotion)Object.FindObjectOfType(typeof(BackGateMotion))).transform;
        swing = GameObject.Find("Gate").transform;
        swing.parent = new GameObject("Truck").transform;
        swing.parent.rotation = Quaternion.Euler(0, 90, 0);
        Play.Do("run 3");
        // The opening is measured mid-swing so the test can see it shrink after boarding.
        var opened = Play.Angle(gate.localRotation, Quaternion.identity);
        Play.Do("board", "run 0.5");
        Assert.True(Play.Angle(gate.localRotation, Quaternion.identity) < opened);
        Play.Do("run 4");
        Assert.InRange(Play.Angle(gate.localRotation, Quaternion.identity), 0, 15);
        Assert.InRange(Play.Angle(swing.localRotation, Quaternion.Euler(140, 0, 0)), 0, 5);
    }

    [Fact]
    public void Camera_KeepsItsOffsetClosingTenPercentAStep()
    {
        var game = Play.Start(1, 1);
        var cam = game.Camera.transform;
        var offset = cam.position - game.transform.position;
        Play.Do("axis 0 1", "run 0.5", "axis 0 0");
        var gap = cam.position - (game.transform.position + offset);
        // One frame closes the camera's lag to 90 %, so a lag of (1, 0, 0) becomes (0.9, 0, 0).
        Engine.Frame();
        Assert.True(Play.Near(gap * 0.9f, cam.position - (game.transform.position + offset)));
    }

    [Fact]
    public void Arrow_SitsAtTheCarsOffsetAndPointsAtTheActiveSpot()
    {
        var game = Play.Start(2, 4);
        Play.Do("board");
        var arrow = game.arrow.transform;
        // For car 2 the animal is a direct child of the vehicle, with no trolley in between.
        Assert.Same(game.PlayerVehicle.transform, game.PlayerAnimal.transform.parent);
        Assert.True(Play.Near(new Vector3(0, 2.5f, -1.5f), arrow.localPosition));
        var spot = game.EnemyContainer.transform.GetChild(0);
        // Play.Unit normalises the direction to the spot so it can be compared with the arrow's
        // forward vector.
        Assert.True(Play.Near(Play.Unit(spot.position - arrow.position), arrow.rotation * Vector3.forward));
    }

    [Fact]
    public void ParkAndComplete_ScoresSavesProgressAndAlternatesTheScoreLabel()
    {
        var game = Play.Start(1, 1);
        Play.Do("board", "run 0.5");
        // The whole seconds left are read before parking, because the score uses them.
        int left = (int)timer.timeLeft;
        Play.Do("park");
        Assert.Equal("0", Play.Panels);
        // Finishing drops P to 0, adds 100 coins and stores level 1 for car 1.
        Assert.Contains("P : 0 | LEVEL : 1 | coins 100", Host.Status());
        Assert.Equal(1, PlayerPrefs.GetInt("Car1Level"));
        // The score is 1000, plus 500 per remaining life, plus 10 per second left. With 3 lives
        // and 95 s, that is 1000 + 1500 + 950 = 3450.
        int score = 1000 + 3 * 500 + left * 10;
        Assert.Equal("Score : " + score, Play.Score);
        // TotalScore starts empty after Play.Start, so it equals this single score.
        Assert.Equal(score, PlayerPrefs.GetInt("TotalScore"));
        Assert.Contains("interstitial shown", Play.log.ToString());
        Assert.Equal(0, game.EnemyContainer.transform.childCount);
        // Every two seconds the label alternates between the time used, shown as 100 minus the
        // seconds left, and the score.
        Play.Do("run 2");
        Assert.Equal("Time : " + (100 - left), Play.Score);
        Play.Do("run 2");
        Assert.Equal("Score : " + score, Play.Score);
    }

    [Fact]
    public void Timer_CountsDownAndOffersMoreTimeForCoins()
    {
        // Starting with 100 coins makes buying extra time possible.
        var game = Play.Start(1, 1, coins: 100);
        Play.Do("run 1");
        // Child 5 of UI[5] shows whole seconds; after 4.2 s on level 1 it reads 98.
        Assert.Equal("98", game.UI[5].transform.GetChild(5).GetComponent<Text>().text);
        // Running out of time leaves only UI[12], the offer panel.
        Play.Do("run 99");
        Assert.Equal("12", Play.Panels);
        // Buying time spends all 100 coins and sets the timer to about 20 s.
        Play.Do("getMoreTime");
        Assert.Equal("5,13", Play.Panels);
        Assert.InRange(timer.timeLeft, 19.9f, 20f);
        Assert.Contains("coins 0", Host.Status());
        Play.Do("run 20");
        // Letting the extra time run out gives panel 4 and a score of 0.
        Assert.Equal("4", Play.Panels);
        Assert.Equal("Score : 0", Play.Score);

        // A 104 s run reaches the offer directly. Declining it keeps the coins.
        Play.Start(1, 1, coins: 100, run: 104);
        Play.Do("cancelMoreTime");
        Assert.Equal("4", Play.Panels);
        Assert.Contains("coins 100", Host.Status());
    }

    [Fact]
    public void Crash_ExplodesTakesALifeAndOffersOneForCoins()
    {
        var game = Play.Start(1, 1, coins: 100);
        var car = game.PlayerVehicle.transform;
        // A hit spawns an explosion at the car, vibrates the device and drops lives from 3 to 2.
        Play.Do("hit");
        var boom = GameObject.Find("explosion_asteroid(Clone)");
        Assert.True(Play.Near(car.position, boom.transform.position));
        Assert.Contains("Handheld.Vibrate", Play.log.ToString());
        Assert.Contains("Life : 2", Host.Status());
        var sprite = GameObject.Find("CollisionSprite").GetComponent<Image>();
        Assert.True(sprite.enabled);
        Play.Do("run 1.5");
        Assert.False(sprite.enabled);
        Play.Do("run 0.5");
        // A destroyed Unity object compares as false, so the explosion is gone 2 s after the hit.
        Assert.False(boom);

        // Two more hits half a second apart bring lives to 0. After 1.6 s the offer panel 11
        // appears.
        Play.Do("hit", "run 0.5", "hit", "run 1.6");
        Assert.Equal("11", Play.Panels);
        Play.Do("run 0.5");
        Assert.Null(GameObject.Find("explosion_asteroid(Clone)"));
        // Buying a life costs the 100 coins.
        Play.Do("getMoreLife");
        Assert.Contains("Life : 1 | P : 1 | LEVEL : 1 | coins 0", Host.Status());
        Assert.Equal("5,13", Play.Panels);
        // With no coins left, the next lethal hit goes straight to the fail panel 1.
        Play.Do("hit", "run 1.6");
        Assert.Equal("1", Play.Panels);

        Play.Start(1, 1, coins: 100);
        // Declining the life offer also ends on panel 1.
        Play.Do("hit", "hit", "hit", "run 1.6", "cancelMoreLife");
        Assert.Equal("1", Play.Panels);
    }

    [Fact]
    public void Water_FailsTheLevelAndLaterCrashesCountForNothing()
    {
        var game = Play.Start(1, 1);
        // Water fails the level at once and disables the car's CarGameplay component.
        Play.Do("water");
        Assert.Equal("1", Play.Panels);
        Assert.False(((MonoBehaviour)game.PlayerVehicle.GetComponent("CarGameplay")).enabled);
        Assert.Equal("Score : 0", Play.Score);
        // A hit after failing leaves lives at 3.
        Play.Do("hit");
        Assert.Contains("Life : 3", Host.Status());
    }

    [Fact]
    public void RollOver_LogsOnceBetween80And280Degrees()
    {
        Play.Start(1, 1);
        // Rolls of 45 and 300 lie outside 80–280, and 90 logs "90 ++". A roll of 100 is inside the
        // range but does not log again, so exactly one "++" appears.
        Play.Do("roll 45", "roll 300", "roll 90", "roll 100");
        Assert.Single(Regex.Matches(Play.log.ToString(), @"\+\+"));
        Assert.Contains("90 ++", Play.log.ToString());
    }

    [Fact]
    public void Pause_FreezesTimeShowsTheAdAndEscapeAgainResumes()
    {
        var game = Play.Start(1, 1);
        var ad = game.GetComponent<ADadmob>();
        // Escape pauses the game: timeScale goes to 0, panel 3 shows, and the interstitial plays,
        // clearing the loaded flag.
        Play.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("3", Play.Panels);
        Assert.False(ad.loaded);
        Assert.Contains("interstitial shown", Play.log.ToString());
        float left = timer.timeLeft;
        // The timer stays frozen while paused.
        Play.Do("run 1");
        Assert.Equal(left, timer.timeLeft);
        Play.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("5,13", Play.Panels);
        // Resuming reloads the ad.
        Assert.True(ad.loaded);
        // The Pause button followed by warning_cancel lands back on panel 3.
        Play.Do("Pause", "warning_cancel");
        Assert.Equal("3", Play.Panels);
    }

    [Fact]
    public void LeaveTheLevel_LoadsTheNextTheSameOrAnotherScene()
    {
        Play.Start(1, 1);
        // Next plus 3.2 s loads level 2 and stores it as CurrentLevel.
        Play.Do("Next", "run 3.2");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Contains("LEVEL : 2", Host.Status());
        var game = Play.Game;
        // Retry after a crash builds a new GamePlay with lives reset to 3 on level 2.
        Play.Do("hit", "Retry", "run 3.2");
        Assert.NotSame(game, Play.Game);
        Assert.Contains("Life : 3 | P : 1 | LEVEL : 2", Host.Status());
        Play.Do("Level");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Assert.Null(Object.FindObjectOfType(typeof(GamePlay)));
        Play.Start(1, 1);
        // Quit_app also leads to LevelSelection.
        Play.Do("Quit_app");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Play.Start(1, 1);
        Play.Do("Menu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // MainMenu is not loaded; a message is written to the log instead.
        Assert.Contains("scene MainMenu is not in this repository", Play.log.ToString());
    }

    [Fact]
    public void HouseAd_PicksAPromotedGameAndOpensItsPage()
    {
        // An AdNumber of −1 forces a fresh pick, which must land within 0–7.
        Play.Start(1, 1, prefs: () => RandomAd.AdNumber = -1);
        Assert.InRange(RandomAd.AdNumber, 0, 7);
        Assert.True(RandomAd.AdLoaded);
        // AD1 opens a store page through Application.OpenURL.
        Play.Do("AD1");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=", Play.log.ToString());
    }

    [Fact]
    public void TestHelper_SwitchesToTheCarPhaseWhenItStarts()
    {
        var game = Play.Start(1, 1);
        // The "test" command performs the same phase switch as boarding.
        Play.Do("test");
        Assert.Equal("5,9", Play.Panels);
        Assert.True(game.Arrow[0].activeSelf);
    }

    [Fact]
    public void Sound_PlaysAtTheSavedVolumeAndMutesOnPause()
    {
        // The callback overrides the default VolumeLevel of 1.
        var game = Play.Start(1, 1, prefs: () => PlayerPrefs.SetFloat("VolumeLevel", 0.5f));
        var audio = game.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.Equal(0.5f, audio.volume);
        // Pause mutes the sound and Resume unmutes it.
        Play.Do("Pause");
        Assert.True(audio.mute);
        Play.Do("Resume");
        Assert.False(audio.mute);
    }
}
