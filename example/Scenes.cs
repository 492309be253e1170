// The build's scenes, built in code as Unity would load them from the scene files that are not in
// the repo: objects, components and the values their fields would be saved with. Art is
// placeholder: silent clips with a name and a length, materials and shaders by name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using VRStandardAssets.Examples;
using VRStandardAssets.Utils;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("SplashScreen", SplashScreen);
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("LoadingScreen", LoadingScreen);
        Engine.AddScene("PlayZone", PlayZone);
        Engine.AddScene("BattleScene", () => { });
    }

    private static void SplashScreen()
    {
        var logo = Make("Logo");
        Add<SplashScreenController>(logo, ("logo", Add<Image>(logo)));
    }

    private static void MainMenu()
    {
        Add<MainMenuController>(Make("Menu"));
        Add<FPSDisplay>(Make("FPS"));
    }

    private static void LoadingScreen()
    {
        var loading = Make("Loading");
        Add<LoadingController>(loading, ("loadingSlider", Add<Slider>(Make("Slider"))));
    }

    private static void PlayZone()
    {
        var outline = Shader.Find("Custom/Outline");
        Add<BoxCollider>(Make("Floor", tag: "Ground"), ("center", new Vector3(0, -0.5f, 0)), ("size", new Vector3(40, 1, 40)));

        var player = Make("Player", tag: "Player");
        Add<OVRManager>(player);
        Add<VRTrackingReset>(player);
        Add<ExampleRenderScale>(player);
        var head = Make("Camera", 0, 1.6f, 0, player, "MainCamera");
        Add<Camera>(head);
        var input = Add<VRInput>(head);
        Add<VRMouseLook>(head);
        var pop = Make("Pop", 0.2f, -0.3f, 0.4f, head);
        Add<PlayerPickableController>(pop, ("m_VRInput", input), ("isEmpty", true));

        var bowl = Make("FoodBowl", -1.5f, 0, 1.5f);
        Add<BoxCollider>(bowl, ("center", new Vector3(0, 0.1f, 0)), ("size", new Vector3(0.5f, 0.2f, 0.5f)));
        Add<MeshRenderer>(bowl).material = new Material(Shader.Find("Standard"));
        var food = Make("Food", 0, 0.1f, 0, bowl);
        Add<FoodBowl>(bowl, ("foodTransform", food.transform));
        Set(bowl.GetComponent<AudioSource>(), ("clip", Clip("refill", 1)), ("loop", true));
        Add<OutlineInteractiveObject>(bowl, ("m_InteractiveItem", bowl.GetComponent<VRInteractiveItem>()), ("outlineShader", outline));

        var dust = Make("StepDust");
        Add<FXEffect>(dust, ("timeToDestroy", 1.5f));
        dust.SetActive(false);

        var creature = Make("Creature", -3, 0, 2, tag: "Creature");
        var neck = Make("Neck", 0, 0.5f, 0.3f, creature);
        neck.transform.localRotation = Quaternion.Euler(0, 0, 15);
        var mouth = Make("Mouth", 0, 0.5f, 0.6f, creature);
        Make("Body", 0, 0.3f, 0, creature);
        var left = Make("LeftFoot", -0.15f, 0, 0.1f, creature);
        var right = Make("RightFoot", 0.15f, 0, 0.1f, creature);
        var behaviour = Add<CreatureBehaviour>(creature);
        var movement = Add<Movement>(creature, ("movementSpeed", 2f));
        Set(creature.GetComponent<NavMeshAgent>(), ("stoppingDistance", 0.5f));
        Add<HungerController>(creature, ("initialHungerLevel", 30f));
        Set(creature.GetComponent<CreatureSounds>(), ("cryClips", Clips("cry", 1.5f)), ("growlClips", Clips("growl", 1)),
            ("callClips", Clips("call", 0.8f)), ("comeClips", Clips("come", 0.8f)), ("playClips", Clips("play", 1)), ("eatingClip", Clip("eating", 1)));
        var item = Add<VRInteractiveItem>(creature);
        Add<CreatureInput>(creature, ("m_InteractiveItem", item), ("m_CreatureBehaviour", behaviour));
        var animator = Add<Animator>(creature);
        var step = Clip("step", 0.2f);
        var walk = new AnimationClip { name = "Walk", length = 1, events = new[] {
            new AnimationEvent { time = 0.25f, functionName = "FootstepLeft", objectReferenceParameter = step },
            new AnimationEvent { time = 0.75f, functionName = "FootstepRight", objectReferenceParameter = step } } };
        animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Creature", states = new[] {
            new AnimatorState { name = "Idle", behaviours = new StateMachineBehaviour[] { new RandomAnimBehaviour(), new RandomIdlesActivate() } },
            new AnimatorState { name = "Walking", whileBool = "Moving", clip = walk } } };
        Add<Footsteps>(creature, ("creature", creature), ("stepDustEffect", dust), ("leftFoot", left.transform), ("rightFoot", right.transform));
        Add<PathView>(creature, ("lineMaterial", new Material(Shader.Find("Sprites/Default"))));
        Add<BoxCollider>(creature, ("center", new Vector3(0, 0.3f, 0)), ("size", new Vector3(0.5f, 0.6f, 0.5f)));
        Add<BoxCollider>(creature, ("center", new Vector3(0, 0.5f, 0)), ("size", new Vector3(2, 1, 2)), ("isTrigger", true));
        Set(behaviour, ("playerTransform", player.transform), ("animator", animator), ("movementController", movement),
            ("mouthTransform", mouth.transform), ("neckTransform", neck.transform));

        var ball = Make("Ball", 0.6f, 0.1f, 1.2f, tag: "Toy");
        Add<BoxCollider>(ball, ("size", new Vector3(0.2f, 0.2f, 0.2f)));
        Add<Rigidbody>(ball);
        Add<MeshRenderer>(ball).material = new Material(Shader.Find("Standard"));
        var ballItem = Add<VRInteractiveItem>(ball);
        Add<Ball>(ball);
        ball.GetComponent<AudioSource>().clip = Clip("bounce", 0.3f);
        Set(ball.GetComponent<PickableObject>(), ("m_InteractiveItem", ballItem), ("m_VRInput", input), ("pop", pop.transform),
            ("playerPickSound", Clip("pick", 0.4f)), ("creaturePickSound", Clip("bite", 0.4f)), ("throwSound", Clip("throw", 0.4f)));
        Add<OutlineInteractiveObject>(ball, ("m_InteractiveItem", ballItem), ("outlineShader", outline));

        var basket = Make("Basket", 2, 0, 3.5f);
        Add<BoxCollider>(basket, ("center", new Vector3(0, 0.4f, 0)), ("size", new Vector3(0.8f, 0.8f, 0.8f)), ("isTrigger", true));
        Add<Basket>(basket, ("scoreText", Add<Text>(Make("Score", 0, 1.2f, 0, basket))));
        basket.GetComponent<AudioSource>().clip = Clip("score", 1);

        var tv = Make("Television", 3, 0, 0);
        var screen = Make("Screen", 0, 1.2f, 0, tv);
        Add<Television>(tv, ("tvScreenAnimator", Add<Animator>(screen)), ("channels", 3),
            ("powerButton", Button("Power", 0, tv)), ("channelUpButton", Button("ChannelUp", 0.4f, tv)), ("channelDownButton", Button("ChannelDown", -0.4f, tv)));
        Add<TelevisionSounds>(tv, ("switchON", Clip("switchOn", 0.5f)), ("switchOFF", Clip("switchOff", 0.5f)),
            ("button", Clip("button", 0.2f)), ("channelSwitch", Clip("channel", 0.5f)));
        Add<MoviePlayer>(tv);

        Add<RaycastReticle>(Make("Reticle", 0, 0, 2));

        var genetics = Make("Genetics");
        var skins = new GameObject[4];
        for (int i = 0; i < skins.Length; i++)
            Add<SkinnedMeshRenderer>(skins[i] = Make("Skin" + (i + 1), i, 0, -3, genetics)).material = new Material(Shader.Find("Custom/CreatureSkin"));
        Add<ColorGenetics>(genetics, ("creatures", skins), ("initialColor", new Color(0.8f, 0.5f, 0.2f)),
            ("parentGenerationColors", new List<Color>()), ("lastGenerationColors", new List<Color>()));
        Add<PatternGenetics>(genetics, ("creatures", skins), ("initialPattern", 2),
            ("parentGenerationColors", new List<int>()), ("lastGenerationColors", new List<int>()));

        var music = Make("Music");
        var song = Add<AudioSource>(music, ("clip", Clip("music", 180)), ("loop", true));
        Add<PauseManager>(music, ("backgroundMusic", song));
        song.Play();

        Add<FPSDisplay>(Make("FPS"));
        var fpsText = Make("FPSText");
        Add<Text>(fpsText);
        Add<TextFPSDisplay>(fpsText);
        var counter = Make("FPSCounter");
        Add<Text>(counter);
        Add<VRFPSCounter>(counter);
        Add<MainMenuController>(Make("Menu"));
    }

    private static VRInteractiveItem Button(string name, float z, GameObject tv)
    {
        var button = Make(name, -0.3f, 0.8f, z, tv);
        Add<BoxCollider>(button, ("size", new Vector3(0.15f, 0.15f, 0.15f)));
        return Add<VRInteractiveItem>(button);
    }

    private static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    private static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component =>
        Set(g.AddComponent<T>(), fields);

    /// <summary>Sets fields as the scene file would, public or [SerializeField].</summary>
    private static T Set<T>(T target, params (string field, object value)[] fields)
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var (field, value) in fields)
        {
            FieldInfo info = null;
            for (var type = target.GetType(); info == null; type = type.BaseType) info = type.GetField(field, any);
            info.SetValue(target, value);
        }
        return target;
    }

    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    private static AudioClip[] Clips(string name, float seconds) => new[] { Clip(name, seconds) };
}
