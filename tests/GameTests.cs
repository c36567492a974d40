/*
 * Runs the game's scenes through EngineHost against simulated time: the splash chain, the menu
 * buttons, the round's countdown from orbs to ghosts, waves, damage, game over and the spawners.
 * Game() holds back the round timer and the ghosts' own hops, so each test decides when modes
 * switch and ghosts move. FirstGhost forces ghost mode and steps one frame so a single ghost
 * exists. High scores go to a PlayerPrefs file that a test deletes when it needs a fresh start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs, through the scenes as the example builds them.
/// </summary>
public class GameTests
{
    /// <summary>The Game scene with its countdown held, and ghosts that do not hop by themselves.</summary>
    static GameScript Game()
    {
        Play.Load("Game");
        var game = Play.One<GameScript>();
        // A 1000 s countdown and hop duration keep modes and ghosts still through every wait these
        // tests use.
        game.timerRunning = 1000;
        foreach (var ghost in game.spawnerGhost.ghosts) ghost.changePositionDuration = 1000;
        return game;
    }

    static Ghost FirstGhost(GameScript game)
    {
        game.SwitchToMode(GameScript.Mode.Ghost);
        // One frame lets the spawner place the wave's first ghost, which One<Ghost> then requires
        // to be alone.
        EngineHost.Step(Play.Frame);
        return Play.One<Ghost>();
    }

    /// <summary>
    /// Also counts the sound spawner's children, since they carry Orbs too.
    /// </summary>
    static int Children(Spawner spawner) => Play.All<Orbs>().Count(o => o.transform.parent == spawner.transform);

    [Fact]
    public void Splashes_fade_in_and_out_then_lead_to_the_menu()
    {
        Play.Load("SplashEvritra");
        var image = Play.One<Image>();
        // The image fades in by 2 s. By 4.1 s the scene has moved on to "Splash", and about 4.1 s
        // later to "Menu".
        Assert.True(image.color.a < 0.1f);
        Play.Wait(2);
        Assert.Equal(1, image.color.a, 1);
        Play.Wait(2.1f);
        Assert.Equal("Splash", EngineHost.Scene);
        Play.Wait(4.1f);
        Assert.Equal("Menu", EngineHost.Scene);
    }

    [Fact]
    public void Menu_shows_the_logo_on_Evritra_devices_starts_either_mode_and_quits_on_escape()
    {
        // The logo object shows for the first model and hides for the second. The variable is then
        // cleared so later Menu loads read no model.
        Environment.SetEnvironmentVariable("DEVICE_MODEL", "Evritra E1");
        Play.Load("Menu");
        Assert.True(Play.One<MenuManager>().evritraPowered.activeSelf);
        Environment.SetEnvironmentVariable("DEVICE_MODEL", "Pixel 7");
        Play.Load("Menu");
        Assert.False(Play.One<MenuManager>().evritraPowered.activeSelf);
        Environment.SetEnvironmentVariable("DEVICE_MODEL", null);

        foreach (var vr in new[] { true, false })
        {
            Play.Load("Menu");
            if (vr) Play.One<MenuManager>().OnClick_VR();
            else Play.One<MenuManager>().OnClick_NonVR();
            Play.Wait(2 * Play.Frame);
            Assert.Equal("Game", EngineHost.Scene);
            Assert.Equal(vr, Cardboard.SDK.VRModeEnabled);
        }

        Play.Load("Menu");
        // On the menu Escape requests quit, whereas in the Game scene it returns to the menu.
        EngineHost.Press(KeyCode.Escape);
        EngineHost.Step(Play.Frame);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Round_counts_down_to_orbs_then_ghosts_and_looking_down_holds_it()
    {
        Play.Load("Game");
        var game = Play.One<GameScript>();
        var backdrop = Play.One<RawImage>();
        // The mode switches from Waiting to Trans at about 3 s. The backdrop reaches red 0.2 by
        // 3.8 s, and by 8 s the orb spawner holds three children and the sound spawner two.
        Play.Wait(2.9f);
        Assert.Equal(GameScript.Mode.Waiting, game.mode);
        Play.Wait(0.2f);
        Assert.Equal(GameScript.Mode.Trans, game.mode);
        Play.Wait(0.7f);
        Assert.Equal(0.2f, backdrop.color.r, 3);
        Play.Wait(4.2f);
        Assert.Equal(3, Children(game.spawnerOrbs));
        Assert.Equal(2, Children(game.spawnerSound));

        // Looking down 60 degrees holds Trans for ten seconds. Back at level, ghost mode follows
        // within 3.5 s with one ghost.
        Play.Look(60);
        Play.Wait(10);
        Assert.Equal(GameScript.Mode.Trans, game.mode);
        Play.Look(0);
        Play.Wait(3.5f);
        Assert.Equal(GameScript.Mode.Ghost, game.mode);
        Assert.Single(Play.All<Ghost>());

        game.SwitchToMode(GameScript.Mode.Trans);
        Play.Wait(1.1f);
        Assert.Equal(2, Play.All<Orbs>().Length);

        EngineHost.Press(KeyCode.Escape);
        EngineHost.Step(Play.Frame);
        Assert.Equal("Menu", EngineHost.Scene);
    }

    [Fact]
    public void A_wave_holds_level_ghosts_but_never_more_than_eight()
    {
        var game = Game();
        // Ghosts spawn about two seconds apart, so level 3 fills its wave by 7 s and level 10
        // stops at the cap of eight by 17 s.
        game.level = 3;
        game.SwitchToMode(GameScript.Mode.Ghost);
        Play.Wait(7);
        Assert.Equal(3, Play.All<Ghost>().Length);

        game = Game();
        game.level = 10;
        game.SwitchToMode(GameScript.Mode.Ghost);
        Play.Wait(17);
        Assert.Equal(8, Play.All<Ghost>().Length);
    }

    [Fact]
    public void Gazing_drains_a_ghost_until_it_dies_and_the_last_death_raises_the_level()
    {
        var game = Game();
        var ghost = FirstGhost(game);
        var material = ghost.GetComponent<Renderer>().material;
        // One second of gaze leaves health at 17, and it holds once the gaze ends.
        ghost.SetGazedAt(true);
        Assert.Equal(Color.green.g, material.color.g);
        Play.Wait(1);
        ghost.SetGazedAt(false);
        Assert.Equal(Color.red.r, material.color.r);
        Assert.Equal(17, ghost.health, 1);
        Play.Wait(1);
        Assert.Equal(17, ghost.health, 1);

        ghost.SetGazedAt(true);
        var position = ghost.transform.position;
        // The ghost dies between 5.5 and 5.8 s and leaves an orb at its exact position. As the
        // wave's last ghost, its death adds 2 to the score, raises the level to 2 and returns to
        // Trans.
        Play.Wait(5.5f);
        Assert.Single(Play.All<Ghost>());
        Play.Wait(0.3f);
        Assert.Empty(Play.All<Ghost>());
        Assert.Contains(Play.All<Orbs>(), o => o.transform.position.ToString() == position.ToString());
        Assert.Equal(2, game.score);
        Assert.Equal(2, game.level);
        Assert.Equal(GameScript.Mode.Trans, game.mode);

        // At level 2 the wave is cleared only when its second ghost, spawned 2 seconds later, dies.
        game.SwitchToMode(GameScript.Mode.Ghost);
        for (int i = 0; i < 2; i++)
        {
            EngineHost.Step(Play.Frame);
            Assert.Equal(2, game.level);
            Assert.Equal(GameScript.Mode.Ghost, game.mode);
            ghost = Play.One<Ghost>();
            // Zero health plus a gaze kills each ghost within the 2 s wait, which also covers the
            // next spawn.
            ghost.health = 0;
            ghost.SetGazedAt(true);
            Play.Wait(2);
        }
        Assert.Equal(3, game.level);
        Assert.Equal(GameScript.Mode.Trans, game.mode);
    }

    [Fact]
    public void Ghost_hurts_only_from_25_to_40_units_unless_the_player_looks_down()
    {
        var game = Game();
        var ghost = FirstGhost(game);
        // At 30 units the ghost hurts once within 1.3 s. While the player looks down, or the ghost
        // is at 20 or 50 units, health stays there.
        ghost.transform.position = new Vector3(0, 1, 30);
        Play.Wait(1.3f);
        Assert.Equal(100 - ghost.damage, game.health);
        Play.Look(60);
        Play.Wait(2.5f);
        Play.Look(0);
        foreach (var distance in new[] { 20, 50 })
        {
            ghost.transform.position = new Vector3(0, 1, distance);
            Play.Wait(2.5f);
        }
        Assert.Equal(100 - ghost.damage, game.health);
    }

    [Fact]
    public void Clicking_hits_a_ghost_and_a_hop_brings_it_closer()
    {
        var ghost = FirstGhost(Game());
        ghost.ClickedGhost();
        Assert.Equal(15, ghost.health);
        Play.Wait(1.1f);

        // The fixed seed makes the hop target repeatable. The step refreshes headPos before
        // measuring, and the hop must close more than 5 units within 1.1 s.
        UnityEngine.Random.InitState(7);
        ghost.transform.position = new Vector3(0, 0, 100);
        EngineHost.Step(Play.Frame);
        float before = Vector3.Distance(ghost.headPos, ghost.transform.position);
        ghost.ForwardToPlayer();
        Play.Wait(1.1f);
        Assert.True(Vector3.Distance(ghost.headPos, ghost.transform.position) < before - 5);
    }

    [Fact]
    public void Game_over_clears_ghosts_keeps_the_high_score_and_offers_retry_and_menu()
    {
        // Deleting the file starts the high score at 0: a score of 7 sets it, and a later 3 leaves
        // 7.
        File.Delete(EngineHost.PrefsPath);
        foreach (var (score, high) in new[] { (7, 7), (3, 7) })
        {
            var game = Game();
            FirstGhost(game);
            game.score = score;
            // Damage equal to the remaining health ends the game. One frame later the ghosts are
            // gone and the panel is active, fully faded in by 3 s.
            game.GetDamaged(game.health);
            EngineHost.Step(Play.Frame);
            Assert.Empty(Play.All<Ghost>());
            Assert.True(game.panelGameOver.activeSelf);
            Play.Wait(3);
            Assert.Equal(1, game.panelGameOver.GetComponent<CanvasGroup>().alpha, 3);
            Assert.Equal(high, PlayerPrefs.GetFloat("highscore", 0));
            Assert.Equal("HIGHSCORE :" + high, game.textScoreHigh.text);
            Assert.Equal("YOUR SCORE :" + score, game.textScoreGameOver.text);
        }

        var last = Play.One<GameScript>();
        var webcam = last.cameraController.webcamTexture;
        // Retry stops the webcam and reloads the scene, and the new GameScript reads the saved 7.
        last.OnClick_Retry();
        Play.Wait(2 * Play.Frame);
        Assert.False(webcam.isPlaying);
        Assert.NotSame(last, Play.One<GameScript>());
        Assert.Equal(7, Play.One<GameScript>().highScore);
        Play.One<GameScript>().OnClick_Menu();
        EngineHost.Step(Play.Frame);
        Assert.Equal("Menu", EngineHost.Scene);
    }

    [Fact]
    public void Spawners_place_ghosts_by_level_and_orbs_inside_the_sphere_as_their_children()
    {
        var game = Game();
        // Level 1 gives only ground ghosts at height 0 under the spawner. Forty calls at level 2
        // give some flying ones, 0 to 40 high and within 120 horizontal units of the origin.
        for (int i = 0; i < 20; i++) game.spawnerGhost.GenerateGhost(1);
        Assert.All(Play.All<Ghost>(), g =>
        {
            Assert.Equal(Ghost.GhostType.Ground, g.tipe);
            Assert.Equal(0, g.transform.position.y);
            Assert.Same(game.spawnerGhost.transform, g.transform.parent);
        });
        for (int i = 0; i < 40; i++) game.spawnerGhost.GenerateGhost(2);
        var flying = Play.All<Ghost>().Where(g => g.tipe == Ghost.GhostType.Flying).ToList();
        Assert.NotEmpty(flying);
        Assert.All(flying, g => Assert.InRange(g.transform.position.y, 0, 40));
        Assert.All(flying, g => Assert.InRange(Vector3.Distance(new Vector3(g.transform.position.x, 0, g.transform.position.z), new Vector3()), 0, 120));

        for (int i = 0; i < 20; i++)
        {
            // Each spawner owns its twenty, and every orb lies within 120 horizontal units of
            // (20,0,0).
            game.spawnerOrbs.GenerateOrbs(1);
            game.spawnerSound.GenerateSound(4);
        }
        Assert.Equal(20, Children(game.spawnerOrbs));
        Assert.Equal(20, Children(game.spawnerSound));
        Assert.All(Play.All<Orbs>(), o => Assert.InRange(Vector3.Distance(new Vector3(o.transform.position.x, 0, o.transform.position.z), new Vector3(20, 0, 0)), 0, 120));
    }

    [Fact]
    public void Orb_faces_the_head_swings_out_and_back_and_its_fade_stops()
    {
        var game = Game();
        game.SpawnOrb(new Vector3(10, 1, 0), 0);
        EngineHost.Step(Play.Frame);
        var orb = Play.One<Orbs>();
        orb.ForwardToPlayer();
        // From (10,1,0) the orb faces the head at a yaw of 270 degrees. Its swing reaches x 30 at
        // 2 s and returns to 10 at 4 s.
        Assert.Equal(270, orb.transform.rotation.eulerAngles.y, 3);
        Play.Wait(2);
        Assert.Equal(30, orb.transform.position.x, 1);
        Play.Wait(2);
        Assert.Equal(10, orb.transform.position.x, 1);

        var sprite = orb.GetComponent<SpriteRenderer>();
        orb.FadeToFade();
        Play.Wait(0.5f);
        // Halfway through the fade alpha is about 0.5, and after StopFade it is expected back at
        // full.
        Assert.Equal(0.5f, sprite.color.a, 1);
        orb.StopFade();
        Play.Wait(0.5f);
        Assert.Equal(1, sprite.color.a);
    }
}
