// "SceneInGame": the race, and the prefabs it spawns (road sections by biome, the 16 traffic cars, the
// drunk driver), which PrefabsList on Main lists.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class RaceScene
{
    /// <summary>The physics layer of the traffic cars' colliders: the spawner's clearance rays and the drunk driver's reach test it.</summary>
    public const int TrafficLayer = 8;

    // Lane speeds in km/h, lane 0 (far left) to 3 (far right): the left lanes are the fast ones. In
    // two-way lanes 0 and 1 come the other way. Each category's traffic is slower than its bikes.
    static readonly int[] InitialLanes = { 65, 55, 45, 35 };
    static readonly int[] BronzeLanes = { 80, 70, 60, 50 };
    static readonly int[] SilverLanes = { 100, 90, 80, 70 };
    static readonly int[] GoldLanes = { 120, 110, 100, 90 };

    // The traffic cars, by eIAcar: capsule radius and length (0-9 cars, 10-12 vans, 13-15 lorries and buses).
    static readonly float[] CarRadius = { 0.85f, 0.85f, 0.9f, 0.9f, 0.9f, 0.9f, 0.95f, 0.95f, 0.95f, 0.95f, 1f, 1f, 1f, 1.2f, 1.2f, 1.2f };
    static readonly float[] CarLength = { 3.8f, 4f, 4.2f, 4.2f, 4.4f, 4.4f, 4.6f, 4.6f, 4.8f, 4.8f, 5.5f, 5.5f, 6f, 9f, 10f, 12f };

    // The pure biomes have two sections each, the transitions one.
    static readonly eRoadType[] RoadSections =
    {
        eRoadType.campo, eRoadType.campo, eRoadType.bosque, eRoadType.bosque, eRoadType.ciudad, eRoadType.ciudad,
        eRoadType.campo_bosque, eRoadType.campo_ciudad, eRoadType.bosque_campo, eRoadType.bosque_ciudad,
        eRoadType.ciudad_campo, eRoadType.ciudad_bosque
    };

    public static void Register()
    {
        Host.RegisterScene(eScenes.SceneInGame.ToString(), BuildScene);
        for (int i = 0; i < RoadSections.Length; i++)
        {
            int index = i;
            Host.RegisterPrefab(RoadPath(index), () => Road(RoadSections[index], index));
        }
        foreach (eIAcar car in Enum.GetValues(typeof(eIAcar)))
        {
            Host.RegisterPrefab("IACars/" + car, () => TrafficCar(car));
        }
        Host.RegisterPrefab("IACars/IADrunkDriver", DrunkDriverCar);
    }

    /// <summary>PrefabsList._Roads: every road section.</summary>
    public static GameObject[] Roads()
    {
        GameObject[] roads = new GameObject[RoadSections.Length];
        for (int i = 0; i < roads.Length; i++)
        {
            roads[i] = (GameObject)Resources.Load(RoadPath(i));
        }
        return roads;
    }

    /// <summary>PrefabsList.IACars: the 16 traffic cars, in eIAcar order.</summary>
    public static GameObject[] TrafficCars()
    {
        List<GameObject> cars = new List<GameObject>();
        foreach (eIAcar type in Enum.GetValues(typeof(eIAcar)))
        {
            cars.Add((GameObject)Resources.Load("IACars/" + type));
        }
        return cars.ToArray();
    }

    /// <summary>PrefabsList._DrunkDriver.</summary>
    public static GameObject DrunkDriver()
    {
        return (GameObject)Resources.Load("IACars/IADrunkDriver");
    }

    static string RoadPath(int index)
    {
        return "Roads/Road" + index + "_" + RoadSections[index];
    }

    // ---- the scene ------------------------------------------------------------------------------

    /// <summary>
    /// Objects wake and start in the order they are made here: the camera and sound before Game
    /// (SoundController finds "Main Camera"; Game.Start finds the SoundController), the curve
    /// material list and CurvyVariationOverTime before Game (Game.Init calls its Reset), Game last,
    /// as its Start lays out the whole race.
    /// </summary>
    static void BuildScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 2f, -4.5f);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<Skybox>();
        camera.AddComponent<CameraController>();
        CameraWeatherFX cameraFX = camera.AddComponent<CameraWeatherFX>();
        Inspector.Set(cameraFX, "_rainDrops", Effect(camera, "RainDrops"));
        Inspector.Set(cameraFX, "_lightning", Effect(camera, "Lightning"));
        Inspector.Set(cameraFX, "_weather", Effect(camera, "WeatherOverlay"));

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        UiFadeout fadeout = Inspector.Child<UiFadeout>(canvas, "UiFadeout");
        Inspector.Set(fadeout, "_background", Inspector.Child<Image>(fadeout.gameObject, "Background"));

        BuildSoundController();
        BuildWeather(camera.GetComponent<Camera>());

        GameObject curves = new GameObject("CurvyWorld");
        curves.AddComponent<CurveMaterialList>();
        curves.AddComponent<CurvyVariationOverTime>();

        IACarVelocities velocities = new GameObject("IACarVelocities").AddComponent<IACarVelocities>();
        Inspector.Set(velocities, "_initialLaneVelocities", InitialLanes);
        Inspector.Set(velocities, "_bronzeLaneVelocities", BronzeLanes);
        Inspector.Set(velocities, "_silverLaneVelocities", SilverLanes);
        Inspector.Set(velocities, "_goldLaneVelocities", GoldLanes);
        Inspector.Set(velocities, "_bronceDistance", Gaps(30f, 80f));
        Inspector.Set(velocities, "_silverDistance", Gaps(25f, 70f));
        Inspector.Set(velocities, "_goldDistance", Gaps(20f, 60f));

        new GameObject("IACarPool");
        new GameObject("ScoresManager").AddComponent<ScoresManager>();
        Inspector.Set(new GameObject("FramesPerSecond").AddComponent<FramesPerSecond>(), "_interval", 10f);

        Checkpoint checkpoint = new GameObject("Checkpoint").AddComponent<Checkpoint>();
        Inspector.Set(checkpoint, "_cuadros", Inspector.Child(checkpoint.gameObject, "Cuadros"));

        GameObject gameObject = new GameObject("Game");
        BikeSpawner bikes = gameObject.AddComponent<BikeSpawner>();
        IACarSpawner traffic = gameObject.AddComponent<IACarSpawner>();
        Inspector.Set(traffic, "m_mask", (LayerMask)(1 << TrafficLayer));
        Inspector.Set(traffic, "_SpawnTime", 10f);
        // Race traffic: how many cars a spawn places as the cycle runs (the endless modes count checkpoints instead).
        Inspector.Set(traffic, "_CurveSpawner", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 3f), new Keyframe(1f, 1f)));
        RoadSpawner roads = gameObject.AddComponent<RoadSpawner>();
        Game game = gameObject.AddComponent<Game>();
        Inspector.Set(game, "_BikeSpawner", bikes);
        Inspector.Set(game, "_IACarSpawner", traffic);
        Inspector.Set(game, "_roadSpawner", roads);
        Inspector.Set(game, "_checkpoint", checkpoint);
        // The clock of the endless modes: 30 s to the first checkpoint, and 30 s more at each.
        Inspector.Set(game, "InitialTime", 30f);
        Inspector.Set(game, "MaxHealth", 100f);
    }

    /// <summary>
    /// The race sounds: SoundController makes its own sources; its one-shots (crash, horn, nitro
    /// pops) play through the AudioSource beside it.
    /// </summary>
    static void BuildSoundController()
    {
        GameObject go = new GameObject("SoundController");
        go.AddComponent<AudioSource>().playOnAwake = false;
        SoundController sound = go.AddComponent<SoundController>();
        Inspector.Set(sound, "_crashSounds", new AudioClip[] { Clip("Crash1"), Clip("Crash2"), Clip("Crash3") });
        Inspector.Set(sound, "count_1Sound", Clip("Count1"));
        Inspector.Set(sound, "count_2Sound", Clip("Count2"));
        Inspector.Set(sound, "count_3Sound", Clip("Count3"));
        Inspector.Set(sound, "count_goSound", Clip("CountGo"));
        Inspector.Set(sound, "CitySound", Clip("AmbientCity"));
        Inspector.Set(sound, "FieldSound", Clip("AmbientField"));
        Inspector.Set(sound, "MountainSound", Clip("AmbientMountain"));
        Inspector.Set(sound, "nitroSound", Clip("Nitro"));
    }

    /// <summary>
    /// The weather presets: a particle root for each (switched by WeatherController), the shared
    /// scenery materials it retextures, and the day/night look on the sun and the camera's sky.
    /// </summary>
    static void BuildWeather(Camera camera)
    {
        GameObject go = new GameObject("WeatherController");
        WeatherController weather = go.AddComponent<WeatherController>();
        Inspector.Set(weather, "_Rain", Effect(go, "Rain"));
        Inspector.Set(weather, "_Tstorm", Effect(go, "Tstorm"));
        Inspector.Set(weather, "_Snow", Effect(go, "Snow"));
        Inspector.Set(weather, "_Fog", Effect(go, "Fog"));
        Inspector.Set(weather, "_ClearedFogValue", 400f);
        Inspector.Set(weather, "_ClearedNightFogValue", 250f);
        Inspector.Set(weather, "_SunsetFogValue", 0.004f);
        Inspector.Set(weather, "_FogFogValue", 120f);
        Inspector.Set(weather, "_FogNightFogValue", 80f);
        Inspector.Set(weather, "_RainFogValue", 250f);
        Inspector.Set(weather, "_RainNightFogValue", 180f);
        Inspector.Set(weather, "_TStormFogValue", 200f);
        Inspector.Set(weather, "_TStormNightFogValue", 150f);
        Inspector.Set(weather, "_SnowFogValue", 220f);
        Inspector.Set(weather, "_SnowNightFogValue", 160f);

        GameObject sun = new GameObject("Sun");
        DayNight dayNight = sun.AddComponent<DayNight>();
        Inspector.Set(dayNight, "_sun", sun.AddComponent<Light>());
        Inspector.Set(dayNight, "_sunIntensityDay", 1f);
        Inspector.Set(dayNight, "_sunIntensityNight", 0.2f);
        Inspector.Set(dayNight, "_camera", camera);
    }

    /// <summary>A weather effect root holding one particle system.</summary>
    static GameObject Effect(GameObject parent, string name)
    {
        GameObject effect = Inspector.Child(parent, name);
        ParticleSystem.EmissionModule emission = Inspector.Child<ParticleSystem>(effect, "Particles").emission;
        emission.rateOverTime = 200f;
        effect.SetActive(false);
        return effect;
    }

    static sTrafficDistance Gaps(float min, float max)
    {
        sTrafficDistance gaps = new sTrafficDistance();
        gaps.Min = min;
        gaps.Max = max;
        return gaps;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    // ---- the prefabs ----------------------------------------------------------------------------

    /// <summary>A 200-unit road section of a biome (RoadSpawner lays one every 200 units from z 0).</summary>
    static GameObject Road(eRoadType type, int index)
    {
        GameObject root = new GameObject("Road" + index + "_" + type);
        Inspector.Set(root.AddComponent<RoadTypeEnvironment>(), "environment", type);
        root.AddComponent<RoadDestroyer>();
        Inspector.Child<MeshRenderer>(root, "Asphalt");
        return root;
    }

    static GameObject TrafficCar(eIAcar type)
    {
        GameObject root = Car("IACar" + (int)type, CarRadius[(int)type], CarLength[(int)type]);
        Inspector.Set(root.GetComponent<IACarController>(), "_type", type);
        return root;
    }

    /// <summary>The drunk driver: a car IADrunkDriver steers, at a share of the player's top speed.</summary>
    static GameObject DrunkDriverCar()
    {
        GameObject root = Car("IADrunkDriver", 0.9f, 4.4f);
        Inspector.Set(root.AddComponent<IADrunkDriver>(), "m_mask", (LayerMask)(1 << TrafficLayer));
        return root;
    }

    /// <summary>
    /// A traffic car: IACarController on the root; the body collider on a child (the drunk driver
    /// tells cars apart by the collider's parent), a capsule along z tagged IACarCollider on the
    /// traffic layer, with the IACarCollider that sizes and switches it; the explosion it shows when
    /// the drunk driver hits it.
    /// </summary>
    static GameObject Car(string name, float radius, float length)
    {
        GameObject root = new GameObject(name);
        GameObject body = Inspector.Child(root, "Body");
        body.tag = "IACarCollider";
        body.layer = TrafficLayer;
        CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
        capsule.direction = 2;
        capsule.radius = radius;
        capsule.height = length;
        capsule.center = new Vector3(0f, radius, 0f);
        Inspector.Set(body.AddComponent<IACarCollider>(), "Collider", capsule);
        Inspector.Child<MeshRenderer>(root, "Model");

        GameObject explosion = Inspector.Child(root, "Explosion");
        Inspector.Child<ParticleSystem>(explosion, "Fire");
        explosion.SetActive(false);

        IACarController controller = root.AddComponent<IACarController>();
        Inspector.Set(controller, "_explosionEffect", explosion);
        return root;
    }
}
