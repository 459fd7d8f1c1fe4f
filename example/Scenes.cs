// The host's part, which Unity plays in the game: builds each scene from the game's classes, with the fields that
// its scene file would set. Art is left blank.
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its root objects switched off through Obj and fills in their fields. Build
/// then switches them all on together, so every field is set before any object is switched on.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the roots made since the last Activate. Activate empties the list, so one scene's
    /// objects are never switched on again by the next build.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Any name starting with Game_Lake_, such as Game_Lake_1, gets the level. A name that matches
    /// none builds nothing, and Activate then switches on only roots made directly through Obj.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "TitleScreen") Title();
        else if (scene.StartsWith("Game_Lake_")) Level();
        else if (scene == "ResultScreen") Results();
        Activate();
    }

    // Switches on what was built, as a loaded scene starts.
    public static void Activate()
    {
        // Only roots are listed: children made by Obj stay active themselves and come on with
        // their root.
        foreach (var root in roots) root.SetActive(true);
        roots.Clear();
    }

    // A root object stays off until Activate, so that its fields are set before Awake.
    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// This makes a mono clip at 44100 samples a second: 0.5 s gives 22050 samples, which the
    /// stub's AudioClip turns back into a length of 0.5 s.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static void Title()
    {
        Sound();
        var title = Obj("TitleScreen").AddComponent<TitleScreenManager>();
        // The buttons are children of the manager, added to its list in the order Start, Start2,
        // Exit.
        foreach (var button in new[] { "Start", "Start2", "Exit" }) title.buttons.Add(Obj(button, title.transform).AddComponent<Selectable>());
    }

    // The sound manager (one lives on), the scene's music and the version text.
    static void Sound()
    {
        var sound = Obj("SoundManager").AddComponent<MISSoundManager>();
        sound.crystalSFX = Clip("crystal", 0.5f);
        sound.allCrystalSFX = Clip("allCrystals", 2);
        var music = Obj("Music").AddComponent<MISBackgroundMusic>();
        music.clipIntro = Clip("intro", 3);
        music.clipLoop = Clip("loop", 30);
        // Text and VersionText share one object named Version, which is where the example reads
        // the version string.
        Obj("Version").AddComponent<Text>().gameObject.AddComponent<VersionText>();
    }

    static void Level()
    {
        Sound();
        var level = Obj("LevelManager");
        level.AddComponent<LevelManager>();
        level.AddComponent<ProximityManager>();
        Obj("GameManager").AddComponent<MISGameManager>();
        var timer = Obj("Timer").AddComponent<TimerCounter>();
        // The timer's text is a child named TimerText, the name the example looks up to print the
        // timer.
        timer.counterText = Obj("TimerText", timer.transform).AddComponent<Text>();
        var crystals = Obj("Crystals").AddComponent<CrystalManager>();
        // The counter's Text and Image sit on the Crystals object itself, so a lookup of Crystals
        // finds the count.
        crystals.counter = crystals.gameObject.AddComponent<Text>();
        crystals.image = crystals.gameObject.AddComponent<Image>();
        crystals.counter_n = new Sprite { name = "counter" };
        crystals.counter_hl = new Sprite { name = "counter highlight" };
        var hud = Obj("HUD_Health");
        // One set of three sprites is shared by all five containers, Container_1 to Container_5.
        Sprite active = new Sprite { name = "heart" }, blink = new Sprite { name = "heart blink" }, empty = new Sprite { name = "heart empty" };
        for (int i = 1; i <= 5; i++)
        {
            var container = Obj("Container_" + i, hud.transform).AddComponent<HeartContainer>();
            container.image = container.gameObject.AddComponent<Image>();
            container.sprite_active = active;
            container.sprite_blink = blink;
            container.sprite_empty = empty;
        }
        Player();
        // Three crystals are placed at x = 2, 4 and 6, all at height 1.
        for (int i = 1; i <= 3; i++) Obj("Crystal_" + i).AddComponent<ItemCrystal>().transform.position = new Vector3(2 * i, 1, 0);
        Obj("Heart").AddComponent<ItemHeart>();
        Enemy("Pinku_Pink", Pinku.PINKU_COLOR.Pink, 10);
    }

    static void Player()
    {
        var input = Obj("InputManager").AddComponent<InputManager>();
        var chubby = Obj("Chubby").AddComponent<Chubby>();
        var go = chubby.gameObject;
        chubby.spriteRenderer = go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Collider2D>();
        chubby.controller = go.AddComponent<CorgiController>();
        chubby.character = go.AddComponent<Character>();
        chubby.character.LinkedInputManager = input;
        chubby.health = go.AddComponent<Health>();
        // The stub Health's Start copies InitialHealth into CurrentHealth, so Chubby begins at 3
        // of 3, and GetHealth never lifts it above 3.
        chubby.health.InitialHealth = chubby.health.MaximumHealth = 3;
        chubby.damageOnTouch = go.AddComponent<DamageOnTouch>();
        go.AddComponent<CharacterRun>();
        go.AddComponent<CharacterPause>().AbilityPermitted = false;
        go.AddComponent<CharacterJumpMiS>();
        go.AddComponent<CharacterCrouch>();
        go.AddComponent<CharacterLookUp>();
        go.AddComponent<CharacterHorizontalMovement>();
        chubby.flip = Obj("Flip", go.transform);
        chubby.slideKillCounter = Obj("SlideKills", go.transform).AddComponent<Text>();
        chubby.debugSpeed = Obj("Speed", go.transform).AddComponent<Text>();
    }

    /// <summary>
    /// Enemy is public so callers can add more enemies. Like every root, the object stays switched
    /// off until Activate or a later Build.
    /// </summary>
    public static Pinku Enemy(string name, Pinku.PINKU_COLOR color, float x)
    {
        var pinku = Obj(name).AddComponent<Pinku>();
        var go = pinku.gameObject;
        go.transform.position = new Vector3(x, 0, 0);
        pinku.color = color;
        pinku.spriteRenderer = go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Collider2D>();
        pinku.character = go.AddComponent<Character>();
        pinku.health = go.AddComponent<Health>();
        // With 1 health, one point of damage, from a stomp or otherwise, takes it to 0, and the
        // stub Health then calls OnDeath.
        pinku.health.InitialHealth = 1;
        go.AddComponent<CharacterHorizontalMovement>();
        go.AddComponent<StompableMiS>();
        // Touching this enemy takes 1 from a Health, where the component's default is 10.
        go.AddComponent<DamageOnTouch>().DamageCaused = 1;
        pinku.sprite_pink = new Sprite();
        pinku.sprite_orange = new Sprite();
        pinku.sprite_purple = new Sprite();
        pinku.sprite_blue = new Sprite();
        pinku.ani_pink = new RuntimeAnimatorController();
        pinku.ani_orange = new RuntimeAnimatorController();
        pinku.ani_purple = new RuntimeAnimatorController();
        return pinku;
    }

    static void Results()
    {
        // Its texts are named Time, Crystals and Enemies, the names the example reads after the
        // level. The three heart images follow as Heart1 to Heart3.
        var results = Obj("ResultScreen").AddComponent<ResultScreenManager>();
        var screen = results.transform;
        results.currentTimeText = Obj("Time", screen).AddComponent<Text>();
        results.resultCrystalsText = Obj("Crystals", screen).AddComponent<Text>();
        results.resultEnemies = Obj("Enemies", screen).AddComponent<Text>();
        results.heart1 = Obj("Heart1", screen).AddComponent<Image>();
        results.heart2 = Obj("Heart2", screen).AddComponent<Image>();
        results.heart3 = Obj("Heart3", screen).AddComponent<Image>();
    }
}
