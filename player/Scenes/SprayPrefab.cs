// The Spray minigame prefabs "<DISASTER>_SPRAY": Heatwave walking in to the bottom middle with his hose, three fires in
// the spray zone above him (each with its flames, which show while it burns high; the middle one, while full, spreads
// to the other two), the tap hint and the minigame's camera (a 1920x1080 level seen whole, one world unit a pixel).
using UnityEngine;
using static Build;
using static MinigameBuild;

public static partial class Scenes
{
    // The disasters where Heatwave's bot form has a minigame (GameEnums.GetHazardExceptions); MORBOTS runs another controller.
    static readonly string[] SPRAY_KEYS = { "WILDFIRE_SPRAY", "EARTHQUAKE_SPRAY" };

    static partial void RegisterSprayPrefabs()
    {
        MinigameBuild.Register(SPRAY_KEYS, SprayPrefab.Build);
        MorbotsSprayPrefab.Register();
    }
}

static class SprayPrefab
{
    // The fires (world), half burning at the start.
    static readonly Vector2[] FIRES = { new Vector2(-400, 100), new Vector2(0, 200), new Vector2(400, 100) };

    public static GameObject Build(string name)
    {
        GameObject root = Go(name);
        SprayContext context = Add<SprayContext>(root);
        Add<SprayIntroState>(Go("Intro", root));
        if (name == "WILDFIRE_SPRAY")
        {
            Add<WildfireSprayActiveState>(Go("Active", root));
        }
        else
        {
            Add<EarthquakeSprayActiveState>(Go("Active", root));
        }
        Add<SprayOutroState>(Go("Outro", root));

        GameObject cameraObject = Go("Camera", root);
        CameraHandler(cameraObject, root);

        GameObject heatwave = Go("Heatwave", root, -1100, -400);
        Animation animation = Anim(heatwave, "Intro", 3f, "Idle", 1f, "Spray", 1f, "Payoff", 1f);
        State<HeatwaveSprayIntoState>(heatwave, "m_HeatwaveSprayStateId", "INTRO_STATE", "m_Animation", "Intro");
        State<HeatwaveSprayIdleState>(heatwave, "m_HeatwaveSprayStateId", "IDLE_STATE", "m_Animation", "Idle");
        State<HeatwaveSpraySprayingState>(heatwave, "m_HeatwaveSprayStateId", "SPRAYING_STATE", "m_Animation", "Spray");
        State<HeatwaveSprayPayoffState>(heatwave, "m_HeatwaveSprayStateId", "PAYOFF_STATE", "m_Animation", "Payoff");
        HeatwaveSprayContext heatwaveContext = Add<HeatwaveSprayContext>(heatwave, "m_Target", Sprite("SprayTarget", heatwave), "m_Animation", animation,
            "m_SprayParticles", new[] { Particles("Spray", heatwave) }, "m_ShowPositonAnchor", Go("ShowAnchor", root, 0, -400).transform);

        GameObject zone = Go("SprayZone", root, 0, 150);
        Add<BoxCollider2D>(zone).size = new Vector2(1600, 500);
        GameObject fires = Go("Fires", root);
        var spots = new FireSpot[FIRES.Length];
        for (int i = 0; i < FIRES.Length; i++)
        {
            spots[i] = Fire("Fire" + (i + 1), fires, FIRES[i]);
        }
        Set(spots[1], "m_IsSpreadable", true, "m_AdjacentFireSpots", new[] { spots[0], spots[2] });

        GameObject hintObject = Go("Hand", root);
        hintObject.SetActive(false);
        SprayController spray = Add<SprayController>(Go("Controller", root), "m_MinigameContext", context, "m_SpraySpots", spots,
            "m_HeatwaveContext", heatwaveContext, "m_SprayZone", zone.GetComponent<BoxCollider2D>(), "m_Hint", Add<TapHint>(Go("Hint", root), "m_HintObject", hintObject));
        Set(context, "m_MinigameController", spray);
        return root;
    }

    // A fire: its collider, and the flames (a looping sprite with a blank text, so that the console's screen lists it
    // while it burns).
    static FireSpot Fire(string name, GameObject parent, Vector2 at)
    {
        GameObject fire = Go(name, parent, at.x, at.y);
        Add<BoxCollider2D>(fire).size = new Vector2(200, 200);
        GameObject flames = Go("Flames", fire);
        flames.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        LandanoAnimatedSprite sprite = Add<LandanoAnimatedSprite>(flames);
        sprite.AnimationData.AnimationClips.Add(new LandanoSpriteAnimationClip { ClipName = "Burn", Loop = true });
        Add<TextMesh>(flames).text = "";
        return Add<FireSpot>(fire, "m_IntensityRatio", 0.5f, "m_FireAnimation", sprite, "m_SmokeParticle", Particles("Smoke", fire));
    }
}
