// The start: does the Unity engine's part for the game in src/. It builds the two scenes out of
// the real classes, reads the player's keys and touches as typed commands, runs frames of 1/60 s
// and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Cache for Art: one Sprite per name, shared by every renderer and image that shows it, so its
    /// width is fixed by the first call for that name.
    /// </summary>
    static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static void Main()
    {
        // Builds the menu before the first command is read, so even the first line finds a
        // MenuSpawner.
        Register();
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    // Registers both scenes and loads the start menu.
    public static void Register()
    {
        // Clearing first keeps the list at two entries when Register runs again, as each test
        // does; the order fixes the indices, 0 for the menu and 1 for the game.
        Engine.scenes.Clear();
        Engine.scenes.Add(Menu);
        Engine.scenes.Add(Game);
        SceneManager.LoadScene(0);
        // LoadScene only records the index; this frame runs over the current world and then calls
        // Menu at its end, so the menu's scripts get Awake, Start and Update only on the next
        // frame.
        Engine.Frame();
    }

    // Runs one command and returns the screen after it.
    public static string Run(string line)
    {
        // With two or more words the last one is the frame count: "right 30" gives 30 frames,
        // "touch 100 15" gives x 100 and 15 frames, and a lone "space" keeps 1. An empty line or a
        // last word that is not an integer is rejected before any input is set.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 0 || (words.Length > 1 && !int.TryParse(words[^1], out frames)))
            return "unknown command: " + line + "\n";
        switch (words[0])
        {
            // Held keys count for every frame of the command and are released after the loop.
            case "left" when words.Length == 2:
                Input.held.Add(KeyCode.LeftArrow);
                break;
            case "right" when words.Length == 2:
                Input.held.Add(KeyCode.RightArrow);
                break;
            // x is in screen pixels, against the Screen.width of 1920 set by Cam; y is always
            // mid-height.
            case "touch" when words.Length == 3 && float.TryParse(words[1], out float x):
                Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height / 2) } };
                break;
            case "space" when words.Length == 1:
                Input.pressed.Add(KeyCode.Space);
                break;
            case "wait" when words.Length == 2:
                break;
            case "start" when words.Length == 1:
                // Called directly, before the frames run; in a scene without a MenuSpawner nothing
                // is called but the frames still run.
                UnityEngine.Object.FindObjectOfType<MenuSpawner>()?.StartGame();
                break;
            case "restart" when words.Length == 1:
                UnityEngine.Object.FindObjectOfType<PauseMenu>()?.Restart();
                break;
            default:
                return "unknown command: " + line + "\n";
        }
        // A count of zero or less runs no frame but still clears the input and draws the screen.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // A pressed key is seen only in the first frame, like a key-down event.
            Input.pressed.Clear();
        }
        Input.held.Clear();
        Input.touches = new Touch[0];
        return Engine.Draw();
    }

    // A blank placeholder named for what it shows, one per name.
    static Sprite Art(string name, float width = 1)
    {
        if (!sprites.ContainsKey(name))
            sprites[name] = new Sprite(name, width, 1);
        return sprites[name];
    }

    static Sprite[] Arts(params string[] names)
    {
        return names.Select(n => Art(n)).ToArray();
    }

    /// <summary>
    /// The parent is set before localPosition, and the stub's parent setter keeps localPosition, so
    /// x and y are offsets in the parent's space: Make("Spawn Left", -8, 0, spawner.transform)
    /// under a spawner at (0, 6) lands at (-8, 6). Only a sprite name adds a SpriteRenderer.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string sprite = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        if (sprite != null)
            go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        return go;
    }

    static SpriteRenderer Shown(string name, float x, float y, Transform parent, string sprite)
    {
        return Make(name, x, y, parent, sprite).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Sets the tag and a box collider of the given size centred on the object; the stub's overlap
    /// test uses these sizes.
    /// </summary>
    static void Box(GameObject go, string tag, float width, float height)
    {
        go.tag = tag;
        go.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    /// <summary>
    /// 1920 by 1080 with orthographicSize 5 gives a view 10 tall and 10 × 1920 / 1080 ≈ 17.78 wide,
    /// so its edges are at x ≈ ±8.89, the figures the tests check. Both scenes call this because
    /// loading a scene clears every object, the camera included.
    /// </summary>
    static void Cam()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        GameObject cam = Make("Main Camera", 0, 0);
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>().orthographicSize = 5;
    }

    static void Menu()
    {
        Cam();
        MenuSpawner spawner = Make("Menu Spawner", 0, 6).AddComponent<MenuSpawner>();
        spawner.spawn_x_left = Make("Spawn Left", -8, 0, spawner.transform).transform;
        spawner.spawn_x_right = Make("Spawn Right", 8, 0, spawner.transform).transform;
        spawner.speed_range = 1;
        spawner.chex_prefab = Make("Menu Chex", 0, 0);
        spawner.chex_prefab.AddComponent<Image>();
        MenuChex chex = spawner.chex_prefab.AddComponent<MenuChex>();
        chex.sprites = Arts("chex 1", "chex 2", "chex 3");
        chex.kill_time = 8;
        // Deactivated last, so the template itself never runs its scripts or shows on screen, and
        // FindObjectOfType skips it.
        spawner.chex_prefab.SetActive(false);
    }

    static void Game()
    {
        Cam();
        Sprite[] digits = Arts("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");

        GameObject audio = Make("Audio", 0, 0);
        audio.AddComponent<AudioSource>();
        AudioEffects ae = audio.AddComponent<AudioEffects>();
        ae.crunches = new[] { new AudioClip("crunch 1"), new AudioClip("crunch 2") };
        ae.gags = new[] { new AudioClip("gag 1"), new AudioClip("gag 2") };

        Score score = Make("Score", -7, 4).AddComponent<Score>();
        score.dash = Art("-");
        score.num_sprites = digits;
        score.rollover_sprites = Arts("+10000", "+20000", "+30000");
        // Score sits at (-7, 4); its four digits are children at x 0 to 3, so they land at -7 to
        // -4, with the rollover one unit left of them and no sprite yet.
        score.rollovers = Make("Rollover", -1, 0, score.transform).AddComponent<SpriteRenderer>();
        score.thousandss = Shown("Thousands", 0, 0, score.transform, "-");
        score.hundredss = Shown("Hundreds", 1, 0, score.transform, "-");
        score.tenss = Shown("Tens", 2, 0, score.transform, "-");
        score.oness = Shown("Ones", 3, 0, score.transform, "-");

        Health health = Make("Health", 5, 4).AddComponent<Health>();
        health.full = Art("heart");
        health.empty = Art("empty heart");
        health.health1 = Shown("Heart 1", 0, 0, health.transform, "heart");
        health.health2 = Shown("Heart 2", 1, 0, health.transform, "heart");
        health.health3 = Shown("Heart 3", 2, 0, health.transform, "heart");

        PauseMenu pause = Make("Pause Menu", 0, 0).AddComponent<PauseMenu>();
        pause.bg = Make("Menu Background", 0, 0, pause.transform, "menu background");
        pause.menu = Make("Game Over", 0, 0, pause.transform, "game over");
        pause.score_thresholds = new[] { 5, 15, 30 };
        // Four heads spaced one unit apart at x = i - 1.5, that is -1.5, -0.5, 0.5 and 1.5 under
        // the game-over menu.
        pause.heads = Enumerable.Range(0, 4).Select(i => Make("Head " + (i + 1), i - 1.5f, 2, pause.menu.transform, "head")).ToArray();
        pause.score_label = Make("Score Label", 1, 0, pause.menu.transform, "score:").transform;
        pause.best_score_label = Make("Best Label", 1, -1, pause.menu.transform, "best:").transform;
        pause.num_sprites = digits;
        pause.num_offset = -0.5f;
        pause.num_label_prefab = Make("Digit", 0, 0);
        pause.num_label_prefab.AddComponent<Image>();
        pause.num_label_prefab.SetActive(false);
        pause.review = Make("Review", 0, -2, pause.menu.transform).AddComponent<Image>();
        pause.review_texts = Arts("review: poor", "review: fair", "review: good", "review: great");
        // Heads, background and menu start hidden; the tests read each one's own flag.
        foreach (GameObject go in pause.heads.Append(pause.bg).Append(pause.menu))
            go.SetActive(false);

        Spawner spawner = Make("Spawner", 0, 6).AddComponent<Spawner>();
        spawner.spawn_anchor = spawner.transform;
        spawner.spawn_left_anchor = Make("Spawn Left", -8, 0, spawner.transform).transform;
        spawner.spawn_right_anchor = Make("Spawn Right", 8, 0, spawner.transform).transform;
        // Three thresholds against four entries in each table below; the tests expect a score of 9
        // to use the first entries and 10 the second.
        spawner.level_thresholds = new[] { 10, 25, 50 };
        spawner.move_speeds = new[] { 3f, 4, 5, 6 };
        spawner.chex_spawn_rates = new[] { 1.5f, 1.2f, 1, 0.8f };
        spawner.dust_spawn_rates = new[] { 2f, 1.6f, 1.3f, 1 };
        spawner.chex_prefab = Make("Chex", 0, 0, null, "chex 1");
        Box(spawner.chex_prefab, "Untagged", 0.6f, 0.6f);
        Chex chex = spawner.chex_prefab.AddComponent<Chex>();
        chex.sprites = Arts("chex 1", "chex 2", "chex 3");
        chex.floor_decay_time = 2;
        spawner.dust_prefab = Make("Dust", 0, 0, null, "dust 1");
        Box(spawner.dust_prefab, "Untagged", 0.6f, 0.6f);
        Dust dust = spawner.dust_prefab.AddComponent<Dust>();
        dust.sprites = Arts("dust 1", "dust 2");
        dust.floor_decay_time = 2;
        // Both prefabs are hidden only after their components are set, so the templates stay inert
        // and Instantiate clones them with every field filled in.
        spawner.chex_prefab.SetActive(false);
        spawner.dust_prefab.SetActive(false);

        // Registers a 2-wide floor sprite before Make asks for "floor" with the default width 1,
        // so the cache keeps 2.
        Art("floor", 2);
        GameObject floor = Make("Floor", 0, -5, null, "floor");
        Box(floor, "Floor", 20, 1);

        PositionPanel panel = Make("Panel", 0, 5).AddComponent<PositionPanel>();
        panel.left_edge = Make("Left Edge", -8, 0, panel.transform, "edge").transform;
        panel.right_edge = Make("Right Edge", 8, 0, panel.transform, "edge").transform;
        Art("background", 4);
        panel.back = Make("Background", 0, -5, panel.transform, "background").transform;
        panel.floor = floor.transform;
        PositionTrack pt = panel.pt = Make("Track", 0, 0, panel.transform).AddComponent<PositionTrack>();
        pt.x_left_anchor = Make("Track Left Anchor", 0.5f, 0, panel.left_edge).transform;
        pt.x_right_anchor = Make("Track Right Anchor", -0.5f, 0, panel.right_edge).transform;
        pt.y_top_anchor = Make("Track Top Anchor", 0, -0.2f, panel.transform).transform;
        pt.y_bot_anchor = Make("Track Bottom Anchor", 0, -0.8f, panel.transform).transform;
        pt.shadow_anchor = Make("Track Shadow Anchor", 0, -0.9f, panel.transform).transform;
        pt.left_edge = Shown("Track Left", 0, 0, pt.transform, "track edge");
        pt.right_edge = Shown("Track Right", 0, 0, pt.transform, "track edge");
        pt.track = Shown("Track Middle", 0, 0, pt.transform, "track");
        pt.left_edge_bottom = Shown("Track Left Bottom", 0, 0, pt.transform, "track edge");
        pt.right_edge_bottom = Shown("Track Right Bottom", 0, 0, pt.transform, "track edge");
        pt.track_bottom = Shown("Track Bottom", 0, 0, pt.transform, "track shadow");
        pt.left_edge.size = pt.right_edge.size = new Vector2(0.2f, 1);

        GameObject eric = Make("Eric", 0, -4.5f, null, "eric 1");
        // Eric's 1 by 2 box: a 0.6 piece overlaps it when the centres differ by less than 0.8 in x
        // and 1.3 in y.
        Box(eric, "Eric", 1, 2);
        EricPosition ep = eric.AddComponent<EricPosition>();
        ep.score = score;
        ep.health = health;
        ep.menu = pause.menu;
        ep.base_speed = 4;
        ep.max_speed = 6;
        SpriteAnimator animator = eric.AddComponent<SpriteAnimator>();
        animator.sprites = Arts("eric 1", "eric 2", "eric 3");
        animator.seconds_per_frame = 0.2f;
        ep.instructions = Make("Instructions", 0, 0, null, "instructions");
        ep.arrowl = Make("Arrow Left", -3, -2, null, "arrow left");
        ep.arrowr = Make("Arrow Right", 3, -2, null, "arrow right");
        foreach (GameObject arrow in new[] { ep.arrowl, ep.arrowr })
        {
            Sway sway = arrow.AddComponent<Sway>();
            sway.sway_y = 0;
            sway.sway_x = 0.3f;
            sway.speed = 4;
        }
    }
}
