/*
 * Drives the whole game without a screen through the race scene. Each test starts a race, then
 * advances scaled time with RaceScene.Run, or with Drive, which holds a steer and a throttle value
 * for the given seconds. It fires touches and triggers by object name and asserts on the HUD
 * labels, the car, the traffic and stored preferences. Race.Output captures what a call writes to
 * the console, which is how the vibration, sharing, purchase and leaderboard logs are checked.
 * Run(3.6f) recurs because the countdown takes about that long before a race, or a reloaded one,
 * gets going.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing that the game offers, each through the race scene that the start builds.
/// </summary>
public class GameTests
{
    [Fact]
    public void RaceStartCountsDownThenGivesTheSavedCarItsStats()
    {
        // The stored preference SelectedCar=03 picks the spawned car, already named Car03 after
        // one frame, with the 3 of the countdown showing.
        var notifier = Race.Start(1, "01", "SelectedCar=03");
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(1, notifier.count3.alpha);
        Assert.Equal("Car03", Race.Car.name);
        // After 3.2 s more the countdown shows go but the race has not started; 0.4 s more, about
        // 3.6 s in all, starts it and gives the car its stats.
        RaceScene.Run(3.2f);
        Assert.Equal(1, notifier.go.alpha);
        Assert.False(InGameNotifier.isGameStarted);
        RaceScene.Run(0.4f);
        Assert.True(InGameNotifier.isGameStarted);
        Assert.Equal(0.7f, Race.Car.MaxSpeed);
        Assert.Equal(50, Race.Car.MaxSteer);
        Assert.Equal(0.013f, Race.Car.brakeValue);
        Assert.Equal(0.15f, Race.Car.MinSpeed);
        // All same-way traffic is active, while the first opposite-way car stays off in this race.
        Assert.True(notifier.AICars.All(car => car.gameObject.activeSelf));
        Assert.False(notifier.AICars2WayOp[0].gameObject.activeSelf);
    }

    [Fact]
    public void DrivingSpeedsUpShiftsGearsBrakesAndSteers()
    {
        Race.Started();
        var car = Race.Car;
        // Full throttle with no steer for 5 s raises speed, gear and engine pitch, and tilts the
        // model by −2 to −0.1 degrees about x, read back as 358 to 359.9.
        RaceScene.Drive(0, 1, 5);
        Assert.InRange(car.velo, 0.45f, 0.6f);
        Assert.InRange(car.gear, 4, 5);
        Assert.InRange(car.GetComponent<AudioSource>().pitch, 1.3f, 1.8f);
        Assert.InRange(car.carModel.localEulerAngles.x, 358, 359.9f);
        Assert.True(car.transform.position.z > 70 && car.distanceCovered > 60);
        float velo = car.velo;
        // One frame of braking takes exactly brakeValue off the speed and plays the third audio
        // source.
        RaceScene.Drive(0, -1, RaceScene.FrameTime);
        Assert.Equal(velo - car.brakeValue, car.velo, 4);
        Assert.True(car.GetComponents<AudioSource>()[2].isPlaying);
        // Half a second of full right steer leaves the car yawed 20 degrees; a further second
        // straight on carries it past x 3.5 and lights the right spark.
        RaceScene.Drive(1, 1, 0.5f);
        Assert.Equal(20, car.transform.eulerAngles.y, 1);
        RaceScene.Drive(0, 1, 1);
        Assert.True(car.transform.position.x > 3.5f && car.sparkRight.activeSelf);
    }

    [Fact]
    public void TheRoadRecyclesTheSegmentBehindAndDistanceKeepsCounting()
    {
        // Building set 02 places only Building02 prefabs, counted by their clone names.
        Race.Start(1, "02");
        RaceScene.Run(3.6f);
        int buildings = Buildings("Building02");
        Assert.True(buildings > 0);
        Assert.Equal(0, Buildings("Building01"));
        // After 6 s the builder has cut 40 points from the road, and distance is the road index
        // plus those cut points, so index 25 gives 65; the recycling took away 14 buildings and
        // placed 12.
        RaceScene.Drive(0, 1, 6);
        Assert.Equal(40, BP_RoadBuilder.Instance.cutFromRoad);
        Assert.Equal(BP_RoadBuilder.Instance.roadIndex + 40, Race.Car.distanceCovered);
        Assert.True(Race.Car.distanceCovered > 60);
        Assert.Equal(buildings - 14 + 12, Buildings("Building02"));
        // The second builder copies every public field of the live one while its object is
        // inactive, so its start-up sees them. Its road object has a MeshCollider but no
        // MeshFilter, yet activating it must leave a filled mesh there.
        var builder = new GameObject("SecondRoadBuilder");
        builder.SetActive(false);
        var second = builder.AddComponent<BP_RoadBuilder>();
        foreach (var field in typeof(BP_RoadBuilder).GetFields())
            field.SetValue(second, field.GetValue(BP_RoadBuilder.Instance));
        second.roadObject = new GameObject("RoadWithNoFilter");
        second.roadObject.AddComponent<MeshCollider>();
        builder.SetActive(true);
        Assert.NotEmpty(second.roadObject.GetComponent<MeshFilter>().mesh.vertices);
    }

    private static int Buildings(string prefab)
    {
        // Each prefab comes as an A and a B variant, and spawned copies carry the (Clone) suffix.
        return Object.FindObjectsOfType<Transform>().Count(building => building.name == prefab + "A(Clone)" || building.name == prefab + "B(Clone)");
    }

    [Fact]
    public void TrafficDrivesItsLaneAndTheResetTriggerMovesItOn()
    {
        var notifier = Race.Started();
        // The first same-way car drives at x −3, ahead of the player.
        var traffic = notifier.AICars[0];
        Assert.Equal(-3, traffic.transform.position.x, 3);
        Assert.True(traffic.transform.position.z > 70);
        int index = traffic.index;
        // The reset trigger named AI1 moves that car 40 points on along lane 1 and puts it exactly
        // on that point.
        RaceScene.Trigger("AI1");
        Assert.Equal(index + 40, traffic.index);
        Assert.Equal(BP_CarAI.PositionsForLane(1)[index + 40], traffic.transform.position);
    }

    [Fact]
    public void CrashesCostHealthAndSpeedAndHealthZeroEndsTheRace()
    {
        var notifier = Race.Started();
        var car = Race.Car;
        // After 2 s of driving, a traffic hit leaves 80 health and stops the car.
        RaceScene.Drive(0, 1, 2);
        RaceScene.Touch("AI2", true);
        Assert.Equal(80, car.health);
        Assert.Equal(0, car.velo);
        RaceScene.Drive(0, 1, 2);
        float velo = car.velo, x = car.transform.position.x;
        // A left wall hit vibrates, costs 10 health, halves the speed and lights the left front
        // spark. The next frame pushes the car 1 unit to the right, and leaving the wall puts the
        // spark out.
        Assert.Contains("(vibrate)", Race.Output(() => RaceScene.Touch("SideWallLeft", true)));
        Assert.Equal(70, car.health);
        Assert.Equal(velo / 2, car.velo);
        Assert.True(car.leftFrontSpark.activeSelf);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(x + 1, car.transform.position.x, 3);
        RaceScene.Touch("SideWallLeft", false);
        Assert.False(car.leftFrontSpark.activeSelf);
        // Four more traffic hits from 70 health destroy the car, and the game-over screen shows
        // one frame later.
        for (int i = 0; i < 4; i++)
            RaceScene.Touch("AI2", true);
        Assert.True(car.isDestroyed);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(1, notifier.GameOverScreen.alpha);
    }

    [Fact]
    public void TheHudShowsDistanceSpeedScoreHealthTopSpeedAndOvertakes()
    {
        var notifier = Race.Start();
        var car = Race.Car;
        // The car is put at x 1.6. After 5 s, AICars[3] gets the car's speed and is put 1.4 to the
        // right and 2 behind it. Within 1.5 s the HUD shows an overtake, its label scaled back to
        // full size.
        car.transform.position = new Vector3(1.6f, 0.4f, 10);
        RaceScene.Run(5);
        var traffic = notifier.AICars[3];
        traffic.speed = car.velo;
        traffic.transform.position = car.transform.position + new Vector3(1.4f, 0, -2);
        RaceScene.Run(1.5f);
        Assert.NotEqual("", notifier.overtakeLabel.text);
        Assert.Equal(Vector3.one, notifier.overtakeLabel.transform.localScale);
        RaceScene.Drive(0, 1, 7);
        // Worked labels: distance 1234.7 shows 12.34 (whole units over 100), velo 0.5 shows 104
        // (0.5 × 209 = 104.5, truncated), and the score shows the whole distance, 1234.
        Assert.Equal(((int)car.distanceCovered / 100f).ToString(), notifier.distance.text);
        Assert.Equal(((int)(car.velo * 209)).ToString(), notifier.speed.text);
        Assert.Equal(((int)car.distanceCovered).ToString(), notifier.score.text);
        // The top speed time is two digits, a point and a tenth, such as 07.3s, and is no longer
        // zero after 7 s.
        Assert.Matches(@"^\d\d\.\ds$", notifier.topSpeedLabel.text);
        Assert.NotEqual("00.0s", notifier.topSpeedLabel.text);
        RaceScene.Touch("AI1", true);
        RaceScene.Run(0.1f);
        Assert.Equal("95", notifier.health.text);
    }

    [Fact]
    public void TheTimeLimitCountsDownAndEndsTheRace()
    {
        // Started(3) shows the timer and hides the health panel; 59 s leaves about one second, and
        // 2 s more runs it to 0.0s, which destroys the car and shows game over.
        var notifier = Race.Started(3);
        Assert.Equal(1, notifier.timer.alpha);
        Assert.Equal(0, notifier.healthPanel.alpha);
        RaceScene.Run(59);
        Assert.InRange(float.Parse(notifier.timerLabel.text.TrimEnd('s')), 0.5f, 1.5f);
        Assert.False(Race.Car.isDestroyed);
        RaceScene.Run(2);
        Assert.Equal("0.0s", notifier.timerLabel.text);
        Assert.True(Race.Car.isDestroyed);
        Assert.Equal(1, notifier.GameOverScreen.alpha);
    }

    [Fact]
    public void GameOverPaysTheRewardsSavesTheCurrencyAndReportsTheScore()
    {
        // Five hits on the opposite-way car AI2Way3 end the race. The three money labels sum to
        // the total shown, so 12 + 3 + 5 shows 20, and the same total is saved as currency.
        var notifier = Race.Started(2);
        RaceScene.Drive(0, 1, 4);
        for (int i = 0; i < 5; i++)
            RaceScene.Touch("AI2Way3", true);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(1, notifier.GameOverScreen.alpha);
        Assert.Equal(notifier.distance.text + " KM", notifier.GameOverDistance.text);
        float total = float.Parse(notifier.GameOverDistanceMoney.text) + float.Parse(notifier.overtakeMoney.text) + float.Parse(notifier.totalSpeedMoney.text);
        Assert.True(total > 0);
        Assert.Equal(total.ToString(), notifier.totalMoney.text);
        Assert.Equal(total, Shared.Instance.currency);
        // The leaderboard entry is the board id followed by the score label's text.
        Assert.Contains("YOUR_LEADERBOARD_ID: " + notifier.score.text, Race.Output(notifier.onLeaderBoard));
        Assert.DoesNotContain(notifier.AICars2Way.Concat<BP_CarAI>(notifier.AICars2WayOp), car => car.gameObject.activeSelf);
        Assert.False(notifier.pause.enabled || notifier.cameraButton.enabled);
        // Racing again does not pay the rewards a second time: the currency stays at the total.
        notifier.OnGameOverScreenRaceClick();
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(total, Shared.Instance.currency);
    }

    [Fact]
    public void TheCameraFollowsTheActiveCarAndSwitchesByButtonAndInput()
    {
        // The camera follows Car02 from behind, 2 to 5 units away, after 3 s of driving.
        var notifier = Race.Started(1, "SelectedCar=02");
        Assert.Equal("Car02", BP_SmoothFollow.Instance.target.name);
        RaceScene.Drive(0, 1, 3);
        var camera = BP_SmoothFollow.Instance.transform;
        Assert.True(camera.position.z < Race.Car.transform.position.z);
        Assert.InRange(Vector3.Distance(camera.position, Race.Car.transform.position), 2, 5);
        // The button switches to camera 1 (height 2.1); the NextCamera input, read in the next
        // frame, switches to camera 2 (distance 4).
        notifier.OnChangeCameraClick();
        Assert.Equal(1, SimpleActivatorMenu.Instance.activeCamera);
        Assert.Equal(2.1f, BP_SmoothFollow.Instance.height);
        CrossPlatformInput.PressButton("NextCamera");
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(2, SimpleActivatorMenu.Instance.activeCamera);
        Assert.Equal(4, BP_SmoothFollow.Instance.distance);
    }

    [Fact]
    public void ThePauseMenuPausesStoresItsTogglesAndQuitsThroughThePopup()
    {
        var notifier = Race.Started();
        // While paused, a second of scaled time leaves the car where it was.
        notifier.OnPauseClick();
        float z = Race.Car.transform.position.z;
        RaceScene.Run(1);
        Assert.Equal(z, Race.Car.transform.position.z);
        Assert.Equal(1, notifier.PauseScreen.alpha);
        // Each toggle stores OFF: sound mutes the listener and music mutes the first audio source.
        notifier.OnPauseSoundClick();
        notifier.OnPauseMusicClick();
        Assert.Equal("OFF", PlayerPrefs.GetString("Sound", ""));
        Assert.Equal("OFF", PlayerPrefs.GetString("Music", ""));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, notifier.audio[0].volume);
        // No on the quit popup hides it and leaves the pause screen up; resuming restores a time
        // scale of 1.
        notifier.OnPauseScreenQuitClick();
        Assert.Equal(1, notifier.popup.alpha);
        notifier.PopupNoClick();
        Assert.Equal(0, notifier.popup.alpha);
        Assert.Equal(1, notifier.PauseScreen.alpha);
        notifier.OnPauseScreenRaceClick();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, notifier.PauseScreen.alpha);
        // The second control scheme is stored as isAnalog, and resuming after it reloads the race:
        // 3.6 s later a new notifier shows the second control set.
        notifier.OnPauseClick();
        notifier.OnPauseControl01Click();
        Assert.Equal("isAnalog", PlayerPrefs.GetString("Controller", ""));
        notifier.OnPauseScreenRaceClick();
        RaceScene.Run(3.6f);
        var reloaded = RaceScene.Notifier;
        Assert.NotSame(notifier, reloaded);
        Assert.True(reloaded.Ctrls[1].activeSelf && !reloaded.Ctrls[0].activeSelf);
        // Yes on the quit popup loads level 0 on the next frame, with the time scale back at 1.
        reloaded.OnPauseClick();
        reloaded.OnPauseScreenQuitClick();
        reloaded.PopupYesClick();
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheGameOverButtonsRaceAgainOrQuit()
    {
        // Setting isDestroyed directly reaches game over. Race again clears isGameStarted at once
        // and reloads level 1 on the next frame with a hidden game-over screen; quit from there
        // loads level 0.
        var notifier = Race.Started();
        Race.Car.isDestroyed = true;
        RaceScene.Run(RaceScene.FrameTime);
        notifier.OnGameOverScreenRaceClick();
        Assert.False(InGameNotifier.isGameStarted);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotSame(notifier, RaceScene.Notifier);
        Assert.Equal(0, RaceScene.Notifier.GameOverScreen.alpha);
        RaceScene.Notifier.OnGameOverScreenQuitClick();
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TheHornMovesTheCarAheadInThePlayersLane()
    {
        // Drives in 0.1 s steps, at most 300 of them (30 s), until the third same-way car is
        // within 15 units ahead; it is then in lane 3, and the horn moves it out and plays.
        var notifier = Race.Started(3);
        var ahead = notifier.AICars[2];
        for (int i = 0; i < 300 && ahead.transform.position.z - Race.Car.transform.position.z > 15; i++)
            RaceScene.Drive(0, 1, 0.1f);
        Assert.Equal(3, ahead.lane);
        notifier.OnHornPress();
        Assert.NotEqual(3, ahead.lane);
        Assert.True(notifier.hornAudio.isPlaying);
    }

    [Fact]
    public void ShareLogsInFirstThenPostsTheScore()
    {
        // The first share logs in and posts; the second skips the login, and its post quotes the
        // score label between curly quotes.
        var notifier = Race.Started();
        string output = Race.Output(notifier.FBShares);
        Assert.True(Shared.Instance.isFBLogIn);
        Assert.Contains("login result", output);
        Assert.Contains("FB.Feed", output);
        output = Race.Output(notifier.FBShares);
        Assert.DoesNotContain("login result", output);
        Assert.Contains("I just scored “" + notifier.score.text + "”", output);
    }

    [Fact]
    public void PurchasesAreRefusedUnpaidAndARecordedOneDisablesTheAdsButton()
    {
        // Both purchase paths reach the store and are refused, yes and no both hide the popup, and
        // RemoveAds stays 0, so the ads button stays enabled.
        var notifier = Race.Started();
        Assert.Contains("refused: unpaid", Race.Output(notifier.onAdsPurchaseClick));
        notifier.popupAds.alpha = 1;
        notifier.onAdsPurchaseNo();
        Assert.Equal(0, notifier.popupAds.alpha);
        notifier.popupAds.alpha = 1;
        Assert.Contains("refused: unpaid", Race.Output(notifier.onAdsPurchaseYes));
        Assert.Equal(0, notifier.popupAds.alpha);
        Assert.Equal(0, Shared.Instance.isRemoveAdsDone());
        Assert.True(notifier.adsBt.enabled);
        Assert.Contains("Leaderboard", Race.Output(notifier.onLeaderBoard));
        // A RemoveAds value stored before the new race's countdown ends disables the ads button.
        notifier = Race.Start();
        PlayerPrefs.SetInt("RemoveAds", 1);
        RaceScene.Run(3.6f);
        Assert.False(notifier.adsBt.enabled);
    }

    [Fact]
    public void ThePlayerCarControllerAlwaysMovesForwardAndFindsALanePoint()
    {
        Race.Start();
        RaceScene.Run(RaceScene.FrameTime);
        // A bare controller with five gear thresholds; a second of full brake input still carries
        // it from z 10 to 19 and into gear 2.
        var player = new GameObject("PlayerCar").AddComponent<BP_PlayerCarController>();
        player.MaxSpeed = 20;
        player.MaxSteer = 40;
        player.gearValues = new[] { 0, 0.1f, 0.2f, 0.3f, 0.4f };
        player.carModel = new GameObject("PlayerModel").transform;
        player.sounds = player.gameObject.AddComponent<AudioSource>();
        player.brakeSound = player.gameObject.AddComponent<AudioSource>();
        player.transform.position = new Vector3(-1, 1, 10);
        RaceScene.Drive(0, -1, 1);
        Assert.Equal(19, player.transform.position.z, 1);
        Assert.Equal(2, player.gear);
        // Both pitch readings fit 0.9 + 0.1 × gear: 1.1 at gear 2 and 1.3 at gear 4.
        Assert.Equal(1.1f, player.sounds.pitch);
        RaceScene.Drive(1, 1, 0.5f);
        Assert.Equal(4, player.gear);
        Assert.Equal(1.3f, player.sounds.pitch);
        Assert.Equal(20, player.transform.eulerAngles.y, 1);
        // lesssound plays the brake sound while isBraking is set.
        player.isBraking = true;
        player.lesssound();
        Assert.True(player.brakeSound.isPlaying);
        // ApproximatePoint picks a point of lane 2 within 3 units of the car; far off the road, at
        // x 20, it gives the zero vector.
        player.transform.position = new Vector3(-0.5f, 1, 30);
        Vector3 point = player.ApproximatePoint;
        Assert.Contains(point, BP_RoadBuilder.Instance.pointsLane2);
        Assert.True(Vector3.Distance(point, player.transform.position) < 3);
        player.transform.position = new Vector3(20, 1, 10);
        Assert.Equal(Vector3.zero, player.ApproximatePoint);
    }

    [Fact]
    public void ThePlayerCollisionLogsWhatTheCarHits()
    {
        Race.Start();
        RaceScene.Run(RaceScene.FrameTime);
        // The log puts two spaces after OTHER: before the name.
        Assert.Contains("OTHER:  SideWallRight", Race.Output(() => RaceScene.Touch("SideWallRight", true)));
    }

    [Fact]
    public void StoredAudioSettingsMuteTheListenerOrTheMusicAtStart()
    {
        // Sound=OFF mutes only the listener, and Music=OFF only the first audio source.
        var notifier = Race.Start(1, "01", "Sound=OFF");
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, notifier.audio[0].volume);
        notifier = Race.Start(1, "01", "Music=OFF");
        RaceScene.Run(RaceScene.FrameTime);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, notifier.audio[0].volume);
    }
}
