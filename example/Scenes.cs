using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Menu and Game scenes, built from src/'s classes as Unity would load them from the project.
/// </summary>
public static class Scenes {
    public const int PlayerLayer = 8, GroundLayer = 9, OrbLayer = 10;

    public static void Register() {
        Host.Register("Menu", BuildMenu);
        Host.Register("Game", BuildGame);
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true) {
        var go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component, new() {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static LayerMask Mask(params int[] layers) {
        int mask = 0;
        foreach (int l in layers)
            mask |= 1 << l;
        return mask;
    }

    static GameObject Effect(string name) {
        var go = Make(name);
        Add<ParticleSystem>(go);
        Add<CFX_AutoDestructShuriken>(go);
        return go;
    }

    static CameraController MainCamera() {
        var cam = Make("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        return Add<CameraController>(cam);
    }

    static void BuildMenu() {
        var shaker = MainCamera();

        var avatar = Avatar();
        var slots = new MenuAvatar[4];
        for (int i = 0; i < 4; i++) {
            var slot = Make("Slot" + (i + 1), active: false);
            slots[i] = Add<MenuAvatar>(slot, "prefab", avatar, "tagText", Add<Text>(slot));
        }
        var gong = Make("Gong");
        Add<MenuManager>(Make("Menu"), "avatars", slots, "prefix", new[] { "J1", "J2", "J3", "J4" },
            "joinButton", "Join", "startButton", "Start", "shaker", shaker,
            "startLabel", Make("StartLabel", active: false), "activeOnSelection", new[] { Make("Selection", active: false) },
            "gameScene", "Game", "tutorial", Make("Tutorial", active: false), "credits", Make("Credits", active: false),
            "gong", Add<AudioSource>(gong));
    }

    /// <summary>
    /// The player's avatar prefab, with every player component and the mine and effect prefabs it
    /// uses.
    /// </summary>
    static GameObject Avatar() {
        var mine = Make("Mine");
        Add<CircleCollider2D>(mine, "isTrigger", true);
        Add<Mine>(mine, "armTime", 1f, "radius", 3f, "force", 40f, "affected", Mask(PlayerLayer));
        Host.Prefab(mine);

        var shockwaveEffect = Effect("ShockwaveEffect");
        var sparks = Make("Sparks", 0, 0, shockwaveEffect);
        Add<ParticleMod>(shockwaveEffect, "scaleRenderers", new[] { Add<ParticleSystemRenderer>(shockwaveEffect) },
            "fuckvalue", 0.4f, "sparks", sparks.transform);
        Host.Prefab(shockwaveEffect);

        var go = Make("Avatar");
        go.layer = PlayerLayer;
        go.tag = "Player";
        var rb = Add<Rigidbody2D>(go, "drag", 2f);
        Add<CircleCollider2D>(go);
        var anim = Add<Animator>(go);
        Host.AddEvent(anim, "Dash", 0.1f, "SpawnShockwave");
        var tag = Make("Tag", 0, 1, go);
        Add<InputManager>(go, "xAxis", "Horizontal", "yAxis", "Vertical", "jumpButton", "Jump",
            "castButton", "Cast", "hitButton", "Hit", "tag", Add<Text>(tag));
        Add<PlatformerMovement2D>(go, "maxSpeed", 5f, "moveForce", 60f, "jumpForce", 8f, "hasAirControl", true,
            "ground", Mask(GroundLayer), "groundCheck", Make("GroundCheck", 0, -0.5f, go).transform,
            "unFlipped", new[] { tag.transform });
        Add<Headbutt>(go, "dashSpeed", 20f, "strength", 30f, "activeTime", 0.6f, "playerTag", "Player");
        var shockwave = Add<Shockwave>(go, "castTime", 0.2f, "radius", 4f, "force", 40f, "affected", Mask(PlayerLayer),
            "vfx", Add<ParticleSystem>(Make("ShockwaveVFX", 0, 0, go), "playOnAwake", false),
            "shockwaveSound", Add<AudioSource>(Make("ShockwaveSound", 0, 0, go)));
        var landmine = Add<Landmine>(go, "mine", mine);
        var charge = Add<Charge>(go, "castTime", 0.1f, "playerRig", rb, "force", 8f, "affected", Mask(PlayerLayer),
            "dashEffect", Add<ParticleSystem>(Make("DashEffect", 0, 0, go), "playOnAwake", false));
        Add<SkillManager>(go, "shockwave", shockwave, "landmine", landmine, "charge", charge);
        Add<PlayerController>(go, "shockwaveEffect", shockwaveEffect);
        return Host.Prefab(go);
    }

    static void BuildGame() {
        MainCamera();

        var manager = Make("GameManager");
        var spawns = new Transform[4];
        float[] spawnX = { -4, 4, -2, 2 };
        for (int i = 0; i < 4; i++)
            spawns[i] = Make("Spawn" + (i + 1), spawnX[i], -0.5f, manager).transform;
        var canvas = Make("Canvas", 0, 0, manager);
        var anim = Add<Animator>(canvas);
        Host.AddEvent(anim, "Ready", 0.1f, "Ready");
        Host.AddEvent(anim, "Ready", 1.5f, "Battle");
        Host.AddEvent(anim, "Winner", 0.5f, "Winner");
        var canvasController = Add<CanvasController>(canvas, "winnerText", Add<Text>(Make("WinnerText", 0, 0, canvas)));
        Add<GameManager>(manager, "spawnPositions", spawns, "gamesPerRound", 2, "gameCanvas", canvasController);

        var sfx = Make("SFXManager");
        Add<SFXManager>(sfx, "casts", Sounds(sfx, "Cast"), "deaths", Sounds(sfx, "Death"),
            "pickupVoices", Sounds(sfx, "PickupVoice"), "pickupPowers", Sounds(sfx, "PickupPower"),
            "jumps", Sounds(sfx, "Jump"), "ready", Sounds(sfx, "Ready")[0], "battle", Sounds(sfx, "Battle")[0],
            "winner", Sounds(sfx, "Winner")[0]);

        var powers = new GameObject[3];
        string[] names = { "Shockwave", "LandMine", "Charge" };
        for (int i = 0; i < 3; i++) {
            powers[i] = Make(names[i]);
            powers[i].layer = OrbLayer;
            powers[i].tag = "Orb";
            Add<CircleCollider2D>(powers[i], "radius", 0.3f);
            Add<Rigidbody2D>(powers[i], "drag", 1f);
            Host.Prefab(powers[i]);
        }
        var spawner = Make("PowerSpawner");
        Add<PowerSpawner>(spawner, "powers", powers, "maxActive", 2, "minSpawnTime", 1f, "maxSpawnTime", 3f,
            "spawnPoints", new[] { Make("OrbPoint1", -2, -0.5f, spawner).transform, Make("OrbPoint2", 2, -0.5f, spawner).transform });

        var ground = Make("Ground", 0, -1.5f);
        ground.layer = GroundLayer;
        ground.tag = "Ground";
        Add<BoxCollider2D>(ground, "size", new Vector2(20, 1));

        var platform = Make("Platform", 6, 2);
        platform.layer = GroundLayer;
        Add<Rigidbody2D>(platform, "drag", 5f);
        Add<BoxCollider2D>(platform, "size", new Vector2(3, 0.5f));
        Add<Platform>(platform, "upForce", 300f, "downForce", 100f);

        var deathEffect = Host.Prefab(Effect("DeathEffect"));
        float[,] zones = { { -14, 0, 2, 40 }, { 14, 0, 2, 40 }, { 0, -14, 40, 2 } };
        for (int i = 0; i < 3; i++) {
            var zone = Make("Deathzone" + (i + 1), zones[i, 0], zones[i, 1]);
            Add<BoxCollider2D>(zone, "isTrigger", true, "size", new Vector2(zones[i, 2], zones[i, 3]));
            Add<Deathzone>(zone, "affected", Mask(PlayerLayer, OrbLayer), "deathEffect", deathEffect);
        }
    }

    static AudioSource[] Sounds(GameObject sfx, string name) {
        return new[] { Add<AudioSource>(Make(name, 0, 0, sfx)) };
    }
}
