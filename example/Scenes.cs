/*
 * Registers one builder per scene name with EngineHost; each builder makes fresh GameObjects and
 * fills the game's components and their fields. The splash scenes get their behaviour and an
 * image. Menu gets a hidden logo with a fade and move animation. Game gets the camera rig, the UI,
 * inactive ghost and orb templates, and three spawners. Templates are left inactive, so
 * FindObjectsOfType and the frame loop skip them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The game's four scenes, built as the Unity editor would lay them out. Art and sound are blank.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The splash image sits on a second UI object, not on the one holding the splash
        // behaviour.
        EngineHost.Register("SplashEvritra", () => UI().AddComponent<SplashEvritra>().imageSplash = UI().AddComponent<Image>());
        EngineHost.Register("Splash", () => UI().AddComponent<SplashManager>().imageSplash = UI().AddComponent<Image>());
        EngineHost.Register("Menu", Menu);
        EngineHost.Register("Game", Game);
    }

    /// <summary>
    /// Adding a RectTransform replaces the plain Transform, as on a Unity UI object.
    /// </summary>
    static GameObject UI()
    {
        var go = new GameObject();
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// Returns the component itself, so a call can deactivate and assign in one expression.
    /// </summary>
    static T Inactive<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    static void Menu()
    {
        var logo = UI();
        // The logo starts hidden; Status prints logo=shown or hidden from its activeSelf.
        logo.SetActive(false);
        logo.AddComponent<Image>();
        var animation = logo.AddComponent<AnimateUIManager>();
        animation.animasiControls = new[] {
            new AnimasiControl { tipe = AnimateUITipe.fade, isReverse = true, duration = 1 },
            new AnimasiControl { tipe = AnimateUITipe.move, animateValue = new Vector3(0, 40, 0), isValueAsAddition = true, duration = 1 },
        };
        new GameObject().AddComponent<MenuManager>().evritraPowered = logo;
    }

    static void Game()
    {
        var backdrop = UI();
        backdrop.AddComponent<RawImage>();
        var rig = new GameObject();
        var head = new GameObject();
        head.AddComponent<Camera>();
        head.transform.SetParent(rig.transform, false);
        // The game-over panel starts inactive and fully transparent; Status reads its activeSelf
        // as over=.
        var panel = Inactive(UI().AddComponent<CanvasGroup>());
        panel.alpha = 0;

        var orbs = new List<Orbs>();
        // The orb types alternate by index: i = 0, 2, 4 give Ground and i = 1, 3, 5 give Flying.
        for (int i = 0; i < 6; i++) orbs.Add(OrbPrefab(i % 2 == 0 ? Orbs.OrbsType.Ground : Orbs.OrbsType.Flying));

        var game = new GameObject().AddComponent<GameScript>();
        game.cameraController = backdrop.AddComponent<ImageWeb>();
        game.UIHealth = UI().AddComponent<Image>();
        // The camera object is a child of the rig, with local offsets kept, so moving the rig
        // carries the head.
        game.ch = head.AddComponent<CardboardHead>();
        game.partOrbs = orbs.ConvertAll(o => o.gameObject).ToArray();
        game.bloodEffects = new[] { Inactive(UI().AddComponent<CanvasGroup>()), Inactive(UI().AddComponent<CanvasGroup>()) };
        game.textGhostBusted = UI().AddComponent<Text>();
        game.panelGameOver = panel.gameObject;
        game.textScoreGameOver = UI().AddComponent<Text>();
        game.textScoreHigh = UI().AddComponent<Text>();
        game.TIMER_WAIT = 3;
        game.TIMER_TRANS = 8;
        game.spawnerGhost = new GameObject().AddComponent<Spawner>();
        // There is one inactive template per ghost type, both with damage 5.
        game.spawnerGhost.ghosts = new[] { GhostPrefab(Ghost.GhostType.Ground), GhostPrefab(Ghost.GhostType.Flying) };
        game.spawnerOrbs = new GameObject().AddComponent<Spawner>();
        // The same six orb objects serve as partOrbs and as the orbs of both spawnerOrbs and
        // spawnerSound; nothing is copied here.
        game.spawnerOrbs.orbs = orbs.ToArray();
        game.spawnerSound = new GameObject().AddComponent<Spawner>();
        game.spawnerSound.orbs = orbs.ToArray();
    }

    static Ghost GhostPrefab(Ghost.GhostType type)
    {
        var go = new GameObject();
        go.AddComponent<Renderer>();
        go.AddComponent<AudioSource>();
        var ghost = Inactive(go.AddComponent<Ghost>());
        ghost.tipe = type;
        ghost.damage = 5;
        ghost.audioClip = new AudioClip();
        return ghost;
    }

    static Orbs OrbPrefab(Orbs.OrbsType type)
    {
        var go = new GameObject();
        go.AddComponent<SpriteRenderer>();
        var pulse = go.AddComponent<AnimateManager>();
        // The scale animation loops as a yoyo, so it swings back and forth without jumping to its
        // start.
        pulse.animasiControls = new[] { new AnimasiUIControl { tipe = AnimateTipe.scale, animateValue = new Vector3(0.2f, 0.2f, 0), isValueAsAddition = true } };
        pulse.loop = true;
        pulse.loopType = LoopType.Yoyo;
        var frames = go.AddComponent<AnimatorEx>();
        // This is one sequence of three blank sprites, stepped at a playSpeed of 0.1.
        frames.spriteExArray = new[] { new SpriteOfSprite { frames = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() } } };
        frames.playSpeed = 0.1f;
        frames.isPlaying = true;
        var orb = Inactive(go.AddComponent<Orbs>());
        orb.tipe = type;
        return orb;
    }
}
