/*
 * Checks the race game's rules with xUnit facts, each loading a fresh race through Race.Start or
 * Race.Started and then setting fields on the car, the traffic or the notifier directly. Each fact
 * then calls one method or steps frames with RaceScene.Run. Cases are tabled as tuples and walked
 * in order, and fields not reset carry over from one row to the next. RecycleRoad is shared by two
 * facts: it drags a follower along the road centre frame by frame and returns the road builder so
 * its points and counters can be checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the game rests on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void GearsShiftPastEachThresholdAndSetThePitchOnlyOnAChange()
    {
        Race.Start();
        RaceScene.Run(RaceScene.FrameTime);
        var car = Race.Car;
        var engine = car.GetComponent<AudioSource>();
        // Entry gear-1 is the speed expected to land in that gear, and the pitch is expected to be
        // 0.9 + gear/10, so gear 3 gives 1.2.
        float[] velocities = { 0.1f, 0.25f, 0.35f, 0.45f, 0.55f };
        for (int gear = 1; gear <= 5; gear++)
        {
            car.velo = velocities[gear - 1];
            car.CalculateGear();
            Assert.Equal(gear, car.gear);
            Assert.Equal(0.9f + gear / 10f, engine.pitch, 4);
        }
        // Dropping from 0.55 to 0.5 expects gear 4.
        car.velo = 0.5f;
        car.CalculateGear();
        Assert.Equal(4, car.gear);
        // The pitch is set by hand and must survive a second call in the same gear, which shows
        // the pitch is written only when the gear changes.
        engine.pitch = 1.7f;
        car.CalculateGear();
        Assert.Equal(1.7f, engine.pitch);
    }

    [Fact]
    public void SpeedStepsWithInputDriftsToMinSpeedBrakesAndCoastsWhenDestroyed()
    {
        Race.Started();
        var car = Race.Car;
        (float velo, float input, bool destroyed, float expected)[] cases =
        {
            (0.3f, 1, false, 0.302f), (0.6f, 1, false, 0.6f), (0.3f, 0, false, 0.298f), (0.1f, 0, false, 0.102f),
            (0.3f, -1, false, 0.29f), (0.1f, -1, false, 0.1f), (0.3f, 1, true, 0.298f), (0, -1, true, 0), (0.001f, 0, true, 0),
        };
        // Each row is one CalculateSpeed step. Full input raises 0.3 to 0.302 but holds 0.6. No
        // input drifts 0.3 down to 0.298 and 0.1 up to 0.102. Braking takes 0.01 off. When
        // destroyed, input is ignored, the car loses 0.002 and it stops at 0.
        foreach (var step in cases)
        {
            car.velo = step.velo;
            car.isDestroyed = step.destroyed;
            car.CalculateSpeed(step.input);
            Assert.Equal(step.expected, car.velo, 4);
        }
        // Before the game counts as started, Move must leave the speed alone even with full input.
        InGameNotifier.isGameStarted = false;
        car.velo = 0.3f;
        car.Move(0, 1);
        Assert.Equal(0.3f, car.velo);
    }

    [Fact]
    public void AnOvertakeNeedsACarInTheLaneToTheRightJustBehind()
    {
        var notifier = Race.Start();
        var car = Race.Car.transform;
        var traffic = notifier.AICars[3];
        (float carX, float trafficX, float behind, bool counts)[] cases =
        {
            (1.6f, 3, 2, true), (1.6f, 3, 6, false), (1.6f, 3, -1, false), (1, 3, 2, false), (1.9f, 3, 2, true),
            (0, 1.4f, 2, false), (3, 4.5f, 2, false),
        };
        // The count runs across rows because the label is expected to show a running total, blank
        // while it is zero. For example, a car at x 1.6 with traffic at x 3 counts when the
        // traffic is 2 behind, but not at 6 behind or 1 ahead.
        int count = 0;
        foreach (var overtake in cases)
        {
            car.position = new Vector3(overtake.carX, 0.4f, 10);
            traffic.transform.position = new Vector3(overtake.trafficX, 0.4f, 10 - overtake.behind);
            notifier.OverTakes();
            count += overtake.counts ? 1 : 0;
            Assert.Equal(count == 0 ? "" : count.ToString(), notifier.overtakeLabel.text);
        }
    }

    [Fact]
    public void HealthStopsAtZeroAndDestroysTheCar()
    {
        Race.Started();
        var car = Race.Car;
        // A 15-point hit from AI1 must clamp health at 0 rather than go negative.
        car.health = 15;
        RaceScene.Touch("AI1", true);
        Assert.Equal(0, car.health);
        Assert.True(car.isDestroyed);
        car.health = 5;
        // The flag is cleared so that the wall hit has to set it again on its own.
        car.isDestroyed = false;
        RaceScene.Touch("SideWallRight", true);
        Assert.Equal(0, car.health);
        Assert.True(car.isDestroyed);
    }

    [Fact]
    public void AnUnknownSelectedCarKeepsTheFirstCarWithItsOwnStats()
    {
        // An unknown car id still leaves Car01 as the only active car, with its own limits.
        Race.Started(1, "SelectedCar=09");
        Assert.Equal("Car01", Race.Car.name);
        Assert.Single(ChangeCar.Instance.Cars, car => car.activeSelf);
        Assert.Equal(0.5f, Race.Car.MaxSpeed);
        Assert.Equal(40, Race.Car.MaxSteer);
        Assert.Equal(0.15f, Race.Car.MinSpeed);
    }

    [Fact]
    public void BothControlButtonsFlipTheStoredControllerAndOtherValuesPassThrough()
    {
        // Control button 01 stores isAnalog and 02 stores isTilt; with isJoystick preset, every
        // control is shown and 01 leaves the stored value as it was.
        var notifier = Race.Started();
        notifier.OnPauseControl01Click();
        Assert.Equal("isAnalog", PlayerPrefs.GetString("Controller", ""));
        Assert.Equal(Vector3.one, notifier.control02.transform.localScale);
        notifier.OnPauseControl02Click();
        Assert.Equal("isTilt", PlayerPrefs.GetString("Controller", ""));
        Assert.Equal(Vector3.one, notifier.control01.transform.localScale);
        notifier = Race.Started(1, "Controller=isJoystick");
        Assert.True(notifier.Ctrls.All(control => control.activeSelf));
        notifier.OnPauseControl01Click();
        Assert.Equal("isJoystick", PlayerPrefs.GetString("Controller", ""));
    }

    [Fact]
    public void TheMultiplierDoublesTheCreditedRewardButNotTheShownTotal()
    {
        // The multiplier is set after the start. Accelerating, braking, destroying the car and
        // running one more frame bring the race to game over.
        var notifier = Race.Started();
        PlayerPrefs.SetInt("Multiplier", 1);
        RaceScene.Drive(0, 1, 8);
        RaceScene.Drive(0, -1, 0.5f);
        Race.Car.isDestroyed = true;
        RaceScene.Run(RaceScene.FrameTime);
        // The shown seconds are parsed back from a label such as "4.2 S", and each second is worth
        // 10.
        float seconds = float.Parse(notifier.totalSpeed.text.TrimEnd('S', ' '));
        Assert.True(seconds > 1);
        Assert.Equal((seconds * 10).ToString(), notifier.totalSpeedMoney.text);
        float total = float.Parse(notifier.GameOverDistanceMoney.text) + float.Parse(notifier.overtakeMoney.text) + seconds * 10;
        Assert.Equal(total.ToString(), notifier.totalMoney.text);
        Assert.Equal(2 * total, Shared.Instance.currency);
    }

    /// <summary>
    /// A follower of the test's own walks the road's centre, so that the road recycles every frame.
    /// </summary>
    private static BP_RoadBuilder RecycleRoad(int times)
    {
        // Each pass places the follower on row cutFromRoad/2 + 35. The facts expect cutFromRoad to
        // grow by 40 per recycle, reaching 120 after three and 1600 after forty.
        Race.Start();
        RaceScene.Run(RaceScene.FrameTime);
        var road = BP_RoadBuilder.Instance;
        road.followerObject = new GameObject("Follower").transform;
        for (int i = 0; i < times; i++)
        {
            int row = road.cutFromRoad / 2 + 35;
            road.followerObject.position = (road.pointsLane2[row] + road.pointsLane3[row]) * 0.5f;
            RaceScene.Run(RaceScene.FrameTime);
        }
        return road;
    }

    [Fact]
    public void ARecycleKeepsTheMeshesWholeAndTheirCountsSteady()
    {
        // Console output is captured so that any printed error fails the fact.
        string errors = Race.Output(() => RecycleRoad(3));
        var road = BP_RoadBuilder.Instance;
        Assert.Equal(120, road.cutFromRoad);
        Assert.DoesNotContain("Error", errors);
        Mesh surface = GameObject.Find("Road").GetComponent<MeshFilter>().mesh;
        Mesh leftWall = GameObject.Find("SideWallLeft").GetComponent<MeshCollider>().sharedMesh;
        Mesh rightPavement = GameObject.Find("PavementRight").GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(322, surface.vertices.Length);
        Assert.Equal(960, surface.triangles.Length);
        Assert.Equal(322, leftWall.vertices.Length);
        Assert.Equal(960, leftWall.triangles.Length);
        Assert.Equal(483, rightPavement.vertices.Length);
        Assert.Equal(1920, rightPavement.triangles.Length);
        // The largest triangle index must equal the last vertex, so no index runs past the rebuilt
        // mesh.
        Assert.Equal(surface.vertices.Length - 1, surface.triangles.Max());
        Assert.Equal(rightPavement.vertices.Length - 1, rightPavement.triangles.Max());
    }

    [Fact]
    public void TheRoadNeverHeadsBackAlongMinusZ()
    {
        var road = RecycleRoad(40);
        Assert.Equal(1600, road.cutFromRoad);
        var centre = road.pointsLane2.Zip(road.pointsLane3, (a, b) => (a.z + b.z) / 2).ToList();
        // A point off to the side beyond x 10 shows the road has bent, so the z check below isn't
        // met by a straight road alone.
        Assert.Contains(road.pointsLane2, point => System.Math.Abs(point.x) > 10);
        // Centre z may not fall, within 0.001 for float rounding; the message names the failing
        // row.
        for (int i = 1; i < centre.Count; i++)
            Assert.True(centre[i] >= centre[i - 1] - 0.001f, "row " + i);
    }

    [Fact]
    public void TwoWayPairsAlternateWhenTheActiveOneFallsBehind()
    {
        // In mode 2, oncoming car 2 is first checked to move toward -z. Putting car 0 five units
        // behind the player hands over to car 1, and doing the same to car 1 brings car 0 back.
        var notifier = Race.Started(2);
        var oncoming = notifier.AICars2WayOp;
        float z = oncoming[2].transform.position.z;
        RaceScene.Run(0.1f);
        Assert.True(oncoming[2].transform.position.z < z);
        oncoming[0].transform.position = Race.Car.transform.position - new Vector3(0, 0, 5);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.False(oncoming[0].gameObject.activeSelf || oncoming[0].enabled);
        Assert.True(oncoming[1].gameObject.activeSelf && oncoming[1].enabled);
        Assert.True(oncoming[2].gameObject.activeSelf);
        oncoming[1].transform.position = Race.Car.transform.position - new Vector3(0, 0, 5);
        RaceScene.Run(RaceScene.FrameTime);
        Assert.True(oncoming[0].gameObject.activeSelf);
        Assert.False(oncoming[1].gameObject.activeSelf);
    }

    [Fact]
    public void ALaneChangeGoesToANeighbouringLane()
    {
        var traffic = Race.Start().AICars[0];
        // Lanes 1 and 4 each have only one neighbour, so the move is fixed; lane 2 may go either
        // way, and only that the result is a neighbour is checked.
        foreach (var (from, to) in new[] { (1, 2), (4, 3) })
        {
            traffic.lane = from;
            traffic.DecideLaneChanging();
            Assert.Equal(to, traffic.lane);
        }
        traffic.lane = 2;
        traffic.DecideLaneChanging();
        Assert.Contains(traffic.lane, new[] { 1, 3 });
    }
}
