// Prefabs Resources serves: Bikes/Moto<eBike>, Drivers/<eDriver>, SpriteLists, MusicSource.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GamePrefabs
{
    // Garage order (eBike 0..14). The first bike and rider cost coins: the first-run tutorial
    // (MenuTutorial) gives the coins for the cheapest of each and walks the player through buying them.
    static readonly int[] BikePrices =
    {
        2500, 5000, 8000, 13000, 18000, 25000, 33000, 42000, 55000, 70000, 90000, 115000, 150000, 200000, 260000
    };

    static readonly int[] DriverPrices = { 1000, 2500, 5000, 8000, 12000 };

    // The swatches every bike offers; a bike's default paint is one of them (exact binary values, so a
    // colour saved in PlayerPrefs compares equal to its swatch).
    static readonly Color[] Paints =
    {
        new Color(1f, 1f, 1f), new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f),
        new Color(0f, 0.75f, 0f), new Color(0f, 0.25f, 1f), new Color(0.125f, 0.125f, 0.125f), new Color(0.5f, 0f, 0.5f)
    };

    // The Play Games achievements AchievementsManager reports (the ids the achievements list shows).
    static readonly string[] AchievementIds =
    {
        Common.IDAchievement_Checkpoint1, Common.IDAchievement_Checkpoint2, Common.IDAchievement_Checkpoint3,
        Common.IDAchievement_Checkpoint4, Common.IDAchievement_Checkpoint5, Common.IDAchievement_Distance10Kms,
        Common.IDAchievement_Distance25Kms, Common.IDAchievement_Distance50Kms, Common.IDAchievement_Distance100Kms,
        Common.IDAchievement_Distance500Kms, Common.IDAchievement_FirstOvertake, Common.IDAchievement_ExtremeDie,
        Common.IDAchievement_BuyBike, Common.IDAchievement_ChangePaint
    };

    const float WheelRadius = 0.35f;

    public static void Register()
    {
        foreach (eBike bike in Enum.GetValues(typeof(eBike)))
        {
            Host.RegisterPrefab("Bikes/Moto" + bike, () => Bike(bike));
        }
        foreach (eDriver driver in Enum.GetValues(typeof(eDriver)))
        {
            Host.RegisterPrefab("Drivers/" + driver, () => Driver(driver));
        }
        Host.RegisterPrefab("SpriteLists", SpriteLists);
        Host.RegisterPrefab("MusicSource", MusicSource);
    }

    // ---- bikes ------------------------------------------------------------------------------

    /// <summary>
    /// A bike as the garage and the race use it. The data grow evenly along the garage order: category
    /// by fours (initial, bronze, silver, gold), top speed 100..300 km/h, engine force 3 x top speed
    /// (about 5 s from 20 km/h to top speed on full throttle), steering 4..7 m/s, brake 8..14, nitro 2..4 s.
    /// </summary>
    static GameObject Bike(eBike type)
    {
        int i = (int)type;
        float step = i / 14f;
        int maxKPH = Mathf.RoundToInt(100f + 200f * step);
        int price = BikePrices[i];

        GameObject root = new GameObject("Moto" + type);
        // What a bike is hit as in a race: CarController.Collision slows the player on an "IACarRace" body.
        root.tag = "IACarRace";
        Rigidbody body = root.AddComponent<Rigidbody>();
        body.mass = 200f;
        body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        root.AddComponent<AudioListener>();

        // The body's collider, which the AI rival's look-ahead casts find by its tag.
        BoxCollider collider = Inspector.Child<BoxCollider>(root, "MotoCollider");
        collider.gameObject.tag = Common.tagMotoCollider;
        collider.center = new Vector3(0f, 0.65f, 0f);
        collider.size = new Vector3(0.7f, 1.2f, 2f);

        // Traffic leaving this box (the bike's lane and the next ones) counts as overtaken.
        BoxCollider overtake = Inspector.Child<BoxCollider>(root, "OvertakeCollider");
        overtake.isTrigger = true;
        overtake.center = new Vector3(0f, 0.65f, 0f);
        overtake.size = new Vector3(4f, 1.2f, 2f);
        overtake.gameObject.AddComponent<OvertakeCollider>();

        Transform modelLD = Place(root, "ModelLD", Vector3.zero);
        Inspector.Child<MeshRenderer>(modelLD.gameObject, "Body");
        Transform modelHD = Place(root, "ModelHD", Vector3.zero);
        Inspector.Child<MeshRenderer>(modelHD.gameObject, "Body");
        Transform speedArrow = Place(modelHD.gameObject, "SpeedArrow", new Vector3(-0.08f, 1.1f, 0.5f));
        Transform rpmArrow = Place(modelHD.gameObject, "RpmArrow", new Vector3(0.08f, 1.1f, 0.5f));
        modelHD.gameObject.SetActive(false);

        // The handlebar: the first-person arms go under it, and their right hand aims at posManoDer.
        Transform volante = Place(root, "Volante", new Vector3(0f, 1.05f, 0.55f));
        Place(volante.gameObject, "posManoDer", new Vector3(0.3f, 0f, 0f));
        Transform driverPivot = Place(root, "DriverPivot", new Vector3(0f, 0.55f, -0.15f));
        Transform cameraTarget = Place(root, "CameraFPSTarget", new Vector3(0f, 1.45f, 0.15f));
        Transform exhaust = Place(root, "Exhaust", new Vector3(0.2f, 0.4f, -0.9f));
        GameObject flame = Place(exhaust.gameObject, "NitroFlame", Vector3.zero).gameObject;
        flame.SetActive(false);

        Light front = Inspector.Child<Light>(root, "FrontLight");
        front.transform.localPosition = new Vector3(0f, 0.9f, 0.95f);
        Light rear = Inspector.Child<Light>(root, "RearLight");
        rear.transform.localPosition = new Vector3(0f, 0.8f, -1f);
        GameObject flare = Place(root, "Flare", new Vector3(0f, 0.9f, 1f)).gameObject;

        CarShadowController shadow = Inspector.Child<CarShadowController>(root, "Shadow");
        Inspector.Set(shadow, "_mesh", Inspector.Child<MeshRenderer>(shadow.gameObject, "ShadowMesh"));

        CarController car = root.AddComponent<CarController>();
        Inspector.Set(car, "_carType", type);
        Inspector.Set(car, "_bikeCategory", (eBikeCategory)Mathf.Min(i / 4, 3));
        Inspector.Set(car, "_maxKPH", maxKPH);
        Inspector.Set(car, "_collider", collider);
        Inspector.Set(car, "_exhaust", new Transform[] { exhaust });
        Inspector.Set(car, "_modelLD", modelLD);
        Inspector.Set(car, "_modelHD", modelHD);
        Inspector.Set(car, "_Volante", volante);
        Inspector.Set(car, "_driverPivot", driverPivot);
        Inspector.Set(car, "_cameraFPSTarget", cameraTarget);
        Inspector.Set(car, "wheelF", Wheel(root, "F", 0.75f));
        Inspector.Set(car, "wheelR", Wheel(root, "R", -0.75f));
        Inspector.Set(car, "engine", Engine(maxKPH, 7000f + 500f * i));
        Handling handling = new Handling();
        Inspector.Set(handling, "_handlingMaxSpeed", 4f + 3f * step);
        Inspector.Set(handling, "_handlingAcceleration", 4f);
        Inspector.Set(car, "handling", handling);
        BreakSystem brakes = new BreakSystem();
        Inspector.Set(brakes, "_breakForce", 8f + 6f * step);
        Inspector.Set(car, "breakSystem", brakes);
        // Steering speed grows from half at a standstill to full at top speed.
        Inspector.Set(car, "_handlingCurve", new AnimationCurve(new Keyframe(0f, 0.5f, 0.5f, 0.5f), new Keyframe(1f, 1f, 0.5f, 0.5f)));

        // Prices: upgrade level n costs n tenths of the bike, paint one tenth.
        CarAccesories accesories = root.AddComponent<CarAccesories>();
        Inspector.Set(accesories, "_price", Coins(price));
        Inspector.Set(accesories, "_speedUpgrades", Upgrades(price));
        Inspector.Set(accesories, "_handlingUpgrades", Upgrades(price));
        Inspector.Set(accesories, "_brakeUpgrades", Upgrades(price));
        Inspector.Set(accesories, "_nitroUpgrades", Upgrades(price));
        Inspector.Set(accesories, "_PaintPrice", Coins(price / 10));
        Inspector.Set(accesories, "_paintsColors", new List<Color>(Paints));
        Inspector.Set(accesories, "_defaultColor", Paints[i % Paints.Length]);
        Inspector.Set(accesories, "_UpgradeFactor", 0.1f);

        BikeNitro nitro = root.AddComponent<BikeNitro>();
        Inspector.Set(nitro, "_maxCarga", 2f + 2f * step);
        Inspector.Set(nitro, "_flameEffect", flame);

        root.AddComponent<ConfigCar>();

        CarLights lights = root.AddComponent<CarLights>();
        lights.frontLights = new Light[] { front };
        lights.rearLights = new Light[] { rear };
        lights._flares = new GameObject[] { flare };

        BikeDashboard dashboard = root.AddComponent<BikeDashboard>();
        Inspector.Set(dashboard, "_analogKPH", true);
        Inspector.Set(dashboard, "_arrow", speedArrow.gameObject);
        Inspector.Set(dashboard, "_rotMin", new Vector3(0f, 0f, 120f));
        Inspector.Set(dashboard, "_rotMax", new Vector3(0f, 0f, -120f));
        Inspector.Set(dashboard, "_analogRPM", true);
        Inspector.Set(dashboard, "_arrowRPM", rpmArrow.gameObject);
        Inspector.Set(dashboard, "_rpmRotMin", new Vector3(0f, 0f, 90f));
        Inspector.Set(dashboard, "_rpmRotMax", new Vector3(0f, 0f, -90f));

        CarAnimationController animations = root.AddComponent<CarAnimationController>();
        Inspector.Set(animations, "_animatorMale", Named(new AnimatorOverrideController(), "RiderMale_" + type));
        Inspector.Set(animations, "_animatorFemale", Named(new AnimatorOverrideController(), "RiderFemale_" + type));

        root.AddComponent<BlinkController>();
        return root;
    }

    /// <summary>
    /// Gear ratios from first to top; CarController scales them so top gear at maxRPM gives the top
    /// speed. Changing down below a quarter of maxRPM never cuts in after a change up.
    /// </summary>
    static Engine Engine(int maxKPH, float maxRPM)
    {
        Engine engine = new Engine();
        Inspector.Set(engine, "_force", 3f * maxKPH);
        Inspector.Set(engine, "_maxRPM", maxRPM);
        engine.gearRatios = new float[] { 2.6f, 1.9f, 1.5f, 1.2f, 1f };
        engine.minRPM = maxRPM * 0.25f;
        return engine;
    }

    /// <summary>The wheel's model and its WheelCollider, at z along the bike.</summary>
    static Wheel Wheel(GameObject root, string end, float z)
    {
        Wheel wheel = new Wheel();
        wheel.transform = Place(root, "Wheel" + end, new Vector3(0f, WheelRadius, z));
        wheel.collider = Inspector.Child<WheelCollider>(root, "WheelCollider" + end);
        wheel.collider.transform.localPosition = new Vector3(0f, WheelRadius, z);
        wheel.collider.radius = WheelRadius;
        wheel.collider.suspensionDistance = 0.1f;
        wheel.isFront = end == "F";
        return wheel;
    }

    static List<Upgrade> Upgrades(int bikePrice)
    {
        List<Upgrade> list = new List<Upgrade>();
        for (int level = 1; level <= 3; level++)
        {
            Upgrade upgrade = new Upgrade();
            Inspector.Set(upgrade, "_level", level);
            Inspector.Set(upgrade, "_price", Coins(bikePrice * level / 10));
            list.Add(upgrade);
        }
        return list;
    }

    // ---- riders ------------------------------------------------------------------------------

    /// <summary>
    /// A rider: the animated model with its ragdoll bones (kinematic, colliders off while riding), and
    /// the first-person arms CarDriver mounts on the player's handlebar.
    /// </summary>
    static GameObject Driver(eDriver type)
    {
        bool male = type == eDriver.DriverMale1 || type == eDriver.DriverMale2 || type == eDriver.DriverMale3;

        GameObject root = new GameObject(type.ToString());
        GameObject model = Inspector.Child(root, "Model");
        Animator animator = model.AddComponent<Animator>();
        SkinnedMeshRenderer skin = model.AddComponent<SkinnedMeshRenderer>();
        skin.sharedMaterials = new Material[] { Named(new Material(), "Helmet"), Named(new Material(), "Suit") };

        Rigidbody hips = Bone<BoxCollider>(model, "Hips", new Vector3(0f, 0.3f, 0f), 20f);
        Rigidbody spine = Bone<BoxCollider>(hips.gameObject, "Spine", new Vector3(0f, 0.35f, 0f), 15f);
        Bone<SphereCollider>(spine.gameObject, "Head", new Vector3(0f, 0.4f, 0f), 5f);

        GameObject modelHD = Inspector.Child(root, "ModelHD");
        modelHD.SetActive(false);

        CarDriver driver = root.AddComponent<CarDriver>();
        Inspector.Set(driver, "_driverType", type);
        Inspector.Set(driver, "_isMale", male);
        Inspector.Set(driver, "_animador", animator);
        Inspector.Set(driver, "_modeloLD", model.transform);
        Inspector.Set(driver, "_modeloHD", modelHD.transform);
        Inspector.Set(driver, "_arms", Arms(type));
        Inspector.Set(driver, "_price", Coins(DriverPrices[(int)type]));

        AnimatorToRagdoll ragdoll = root.AddComponent<AnimatorToRagdoll>();
        Inspector.Set(ragdoll, "_espina", spine);
        return root;
    }

    static Rigidbody Bone<T>(GameObject parent, string name, Vector3 position, float mass) where T : Collider
    {
        GameObject bone = Place(parent, name, position).gameObject;
        Rigidbody body = bone.AddComponent<Rigidbody>();
        body.mass = mass;
        body.isKinematic = true;
        bone.AddComponent<T>().enabled = false;
        return body;
    }

    /// <summary>
    /// The first-person arms, an asset of their own: both arm Animators, the right hand's IK, and an
    /// arm animation pair for every bike (ArmController needs the one of the chosen bike).
    /// </summary>
    static GameObject Arms(eDriver type)
    {
        GameObject arms = new GameObject("Arms" + type);
        GameObject left = Inspector.Child(arms, "LeftArm");
        left.AddComponent<Animator>();
        GameObject right = Inspector.Child(arms, "RightArm");
        right.AddComponent<IKCtrl>();
        GameObject animationsHolder = Inspector.Child(arms, "ArmAnimations");
        List<ArmAnimation> animations = new List<ArmAnimation>();
        foreach (eBike bike in Enum.GetValues(typeof(eBike)))
        {
            ArmAnimation animation = animationsHolder.AddComponent<ArmAnimation>();
            Inspector.Set(animation, "_bikeTypeAnimator", bike);
            Inspector.Set(animation, "_animatorMale", Named(new AnimatorOverrideController(), "ArmsMale_" + bike));
            Inspector.Set(animation, "_animatorFemale", Named(new AnimatorOverrideController(), "ArmsFemale_" + bike));
            animations.Add(animation);
        }

        ArmController controller = arms.AddComponent<ArmController>();
        Inspector.Set(controller, "_leftArm", left);
        Inspector.Set(controller, "_rightArm", right);
        Inspector.Set(controller, "_overrideControllers", animations);
        return arms;
    }

    // ---- sprites and music -------------------------------------------------------------------

    /// <summary>A bike icon per bike (a blank sprite named after it) and a sprite per achievement id.</summary>
    static GameObject SpriteLists()
    {
        GameObject root = new GameObject("SpriteLists");
        List<sMotoImage> icons = new List<sMotoImage>();
        foreach (eBike bike in Enum.GetValues(typeof(eBike)))
        {
            sMotoImage icon = new sMotoImage();
            icon.type = bike;
            icon.image = Named(new Sprite(), bike.ToString());
            icons.Add(icon);
        }
        List<Sprite> achievements = new List<Sprite>();
        foreach (string id in AchievementIds)
        {
            achievements.Add(Named(new Sprite(), id));
        }
        SpriteLists lists = root.AddComponent<SpriteLists>();
        Inspector.Set(lists, "_bikeIcons", icons);
        Inspector.Set(lists, "_achievementsImages", achievements);
        return root;
    }

    /// <summary>The music player AssetLoader keeps under Main: one looping source, the menu track and three race tracks.</summary>
    static GameObject MusicSource()
    {
        GameObject root = new GameObject("MusicSource");
        AudioSource source = root.AddComponent<AudioSource>();
        source.loop = true;
        source.playOnAwake = false;
        MusicController music = root.AddComponent<MusicController>();
        Inspector.Set(music, "MenuMusic", Named(new AudioClip(), "MenuMusic"));
        Inspector.Set(music, "IngameMusic", new AudioClip[]
        {
            Named(new AudioClip(), "IngameMusic1"), Named(new AudioClip(), "IngameMusic2"), Named(new AudioClip(), "IngameMusic3")
        });
        return root;
    }

    // ---- helpers ------------------------------------------------------------------------------

    static Price Coins(int quantity)
    {
        Price price = new Price();
        price.Quantity = quantity;
        price.Currency = eCurrency.coin1;
        return price;
    }

    static Transform Place(GameObject parent, string name, Vector3 localPosition)
    {
        Transform t = Inspector.Child(parent, name).transform;
        t.localPosition = localPosition;
        return t;
    }

    static T Named<T>(T asset, string name) where T : UnityEngine.Object
    {
        asset.name = name;
        return asset;
    }
}
