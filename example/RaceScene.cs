// The engine's part for level 1, the race: builds the scene from the game's own classes with the
// fields that the editor would set, registers it so that reloads rebuild it, runs its frames and
// delivers what the touch screen and the physics would. Level 0, the menu, is not part of these scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RaceScene
{
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Registers the race as level 1 and loads it; mode and env are what the menu would set.
    /// </summary>
    public static void Load(int mode, string env)
    {
        Application.RegisterLevel(1, "Race", () => Build(mode, env));
        Application.LoadLevel(1);
    }

    public static InGameNotifier Notifier { get { return (InGameNotifier)Object.FindObjectOfType(typeof(InGameNotifier)); } }

    public static BP_TransformCarController Car { get { return BP_SmoothFollow.Instance.target; } }

    public static void Run(float seconds)
    {
        for (int i = 0; i < System.Math.Round(seconds / FrameTime); i++)
            PlayerLoop.Frame(FrameTime);
    }

    /// <summary>
    /// Holds the axes, as the tilt or analog control would, for the given time.
    /// </summary>
    public static void Drive(float steer, float throttle, float seconds)
    {
        CrossPlatformInput.SetAxis("Horizontal", steer);
        CrossPlatformInput.SetAxis("Vertical", throttle);
        Run(seconds);
        CrossPlatformInput.SetAxis("Horizontal", 0);
        CrossPlatformInput.SetAxis("Vertical", 0);
    }

    /// <summary>
    /// The player car touches (enter) or leaves the named object, as the physics would report it.
    /// </summary>
    public static void Touch(string name, bool enter)
    {
        Car.gameObject.SendMessage(enter ? "OnCollisionEnter" : "OnCollisionExit", new Collision(Collider(name)));
    }

    /// <summary>
    /// The named object enters the reset trigger behind the car.
    /// </summary>
    public static void Trigger(string name)
    {
        GameObject.Find("ResetTrigger").SendMessage("OnTriggerEnter", Collider(name));
    }

    private static Collider Collider(string name)
    {
        GameObject other = GameObject.Find(name);
        if (other == null || other.GetComponent<Collider>() == null)
            throw new KeyNotFoundException("no collider named " + name);
        return other.GetComponent<Collider>();
    }

    private static GameObject Child(string name, Transform parent, bool active)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// A traffic car at the given point of its lane on the straight start of the road, where the
    /// lanes lie at x = -3, -1, 1 and 3 and the points 2 units apart.
    /// </summary>
    private static T Traffic<T>(string name, int lane, int index, float speed) where T : BP_CarAI
    {
        var car = new GameObject(name).AddComponent<T>();
        car.gameObject.AddComponent<Collider>();
        car.lane = lane;
        car.index = index;
        car.speed = speed;
        car.transform.position = new Vector3(2 * lane - 5, 0.4f, 2 * index);
        return car;
    }

    private static void Under(UIRect panel, params UIRect[] widgets)
    {
        foreach (var widget in widgets)
            widget.transform.parent = panel.transform;
    }

    /// <summary>
    /// The label pops in, scale 0 to 1, when its play tween plays forward.
    /// </summary>
    private static void PopIn(UIPlayTween play, UILabel label)
    {
        label.transform.localScale = Vector3.zero;
        var tween = label.gameObject.AddComponent<TweenScale>();
        tween.to = Vector3.one;
        tween.duration = 0.3f;
        tween.enabled = false;
        play.tweenTarget = label.gameObject;
    }

    private static void Build(int mode, string env)
    {
        var shared = new GameObject("Shared").AddComponent<Shared>();
        shared.mode = mode;
        shared.env = env;

        var cars = new GameObject[7];
        for (int i = 0; i < cars.Length; i++)
        {
            var car = new GameObject("Car" + (i + 1).ToString("00")).AddComponent<BP_TransformCarController>();
            car.transform.position = new Vector3(1, 0.4f, 10);
            car.MaxSpeed = 0.5f;
            car.MaxSteer = 40;
            car.gearValues = new[] { 0, 0.2f, 0.3f, 0.4f, 0.5f };
            car.carModel = Child("Model", car.transform, true).transform;
            car.sparkLeft = Child("SparkLeft", car.transform, false);
            car.sparkRight = Child("SparkRight", car.transform, false);
            car.centerFrontSpark = Child("FrontSparkCenter", car.transform, false);
            car.leftFrontSpark = Child("FrontSparkLeft", car.transform, false);
            car.rightFrontSpark = Child("FrontSparkRight", car.transform, false);
            car.gameObject.AddComponent<Rigidbody>();
            for (int sound = 0; sound < 3; sound++)
                car.gameObject.AddComponent<AudioSource>();
            car.gameObject.AddComponent<BP_PlayerCollision>();
            car.gameObject.AddComponent<BP_CarUserControl>();
            car.gameObject.SetActive(i == 0);
            cars[i] = car.gameObject;
        }
        new GameObject("ChangeCar").AddComponent<ChangeCar>().Cars = cars;

        var road = new GameObject("RoadBuilder").AddComponent<BP_RoadBuilder>();
        road.roadWidth = 8;
        road.sideWalkHeight = 0.2f;
        road.material = new Material();
        road.roadObject = new GameObject("Road");
        road.roadObject.AddComponent<MeshFilter>();
        road.roadObject.AddComponent<MeshRenderer>();
        road.roadObject.AddComponent<MeshCollider>();
        road.leftWall = new GameObject("SideWallLeft").AddComponent<MeshCollider>().gameObject;
        road.rightWall = new GameObject("SideWallRight").AddComponent<MeshCollider>().gameObject;
        road.leftSideWalk = new GameObject("PavementLeft").AddComponent<MeshFilter>().gameObject;
        road.rightSideWalk = new GameObject("PavementRight").AddComponent<MeshFilter>().gameObject;
        road.rightBuildingPositions = new List<BP_RoadBuilder.BuildingTransform>();
        road.leftBuildingPositions = new List<BP_RoadBuilder.BuildingTransform>();
        // Blank placeholders for the building art of the three environments.
        var buildings = new[] { "01", "02", "03" }.Select(set => new[] { "A", "B" }
            .Select(kind => new BP_RoadBuilder.Building { mesh = new GameObject("Building" + set + kind) }).ToArray()).ToArray();
        road.buildings = buildings[0];
        road.buildings2 = buildings[1];
        road.buildings3 = buildings[2];

        var follow = new GameObject("Camera").AddComponent<BP_SmoothFollow>();
        follow.target = cars[0].GetComponent<BP_TransformCarController>();
        follow.gameObject.AddComponent<SimpleActivatorMenu>();

        new GameObject("ResetTrigger").AddComponent<BP_ResetAI>();

        var hud = new GameObject("InGameNotifier");
        hud.AddComponent<AudioSource>();
        var notifier = hud.AddComponent<InGameNotifier>();
        // Each label, panel, sprite, button, tween, sound and kit object on an object of its own,
        // named after its field.
        foreach (var field in typeof(InGameNotifier).GetFields().Where(field => typeof(Component).IsAssignableFrom(field.FieldType)))
            field.SetValue(notifier, new GameObject(field.Name).AddComponent(field.FieldType));
        notifier.PlayerCars = cars.Select(car => car.GetComponent<BP_TransformCarController>()).ToArray();
        notifier.AICars = Enumerable.Range(1, 4).Select(lane => Traffic<TransformCarControllerAI>("AI" + lane, lane, 10 + 5 * lane, 0.25f)).ToArray();
        notifier.AICars2Way = new[] { Traffic<TransformCarControllerAI>("AI2Way3", 3, 25, 0.25f), Traffic<TransformCarControllerAI>("AI2Way4", 4, 35, 0.25f) };
        notifier.AICars2WayOp = new[] { 1, 1, 2, 2 }.Select((lane, i) => Traffic<TransformCarControllerAI2Way>("AIOp" + (i + 1), lane, 40 + 10 * i, 0.3f)).ToArray();
        notifier.Ctrls = new[] { new GameObject("TiltControl"), new GameObject("AnalogControl") };
        foreach (var panel in new[] { notifier.PauseScreen, notifier.GameOverScreen, notifier.popupAds, notifier.popup, notifier.timer })
            panel.alpha = 0;
        Under(notifier.GameOverScreen, notifier.GameOverDistance, notifier.GameOverDistanceMoney, notifier.totalSpeed,
            notifier.totalSpeedMoney, notifier.overtake, notifier.overtakeMoney, notifier.totalMoney);
        Under(notifier.PauseScreen, notifier.sound, notifier.music, notifier.control01, notifier.control02);
        Under(notifier.healthPanel, notifier.health);
        Under(notifier.timer, notifier.timerLabel);
        notifier.health.text = "100";
        PopIn(notifier.labelTween, notifier.topSpeedLabel);
        PopIn(notifier.labelTween2, notifier.overtakeLabel);
    }
}
