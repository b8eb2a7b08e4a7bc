// The start, in the Unity editor's place: the one scene set up in code, and frames run from typed keys.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Main may replace this with its first argument; Scene copies it into Scoring when the scene
    /// is built, so a later change reaches only scenes loaded afterwards.
    /// </summary>
    public static string highscoresUrl = "http://127.0.0.1:5080/api/addreturn/YOUR_API_KEY/";

    public static void Scene()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 20, -20);

        Text board = new GameObject("Highscores").AddComponent<Text>();
        board.text = "HIGH SCORES";
        Scoring scoring = new GameObject("Scoring").AddComponent<Scoring>();
        scoring.highscoresUrl = highscoresUrl;

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        PlayerControl control = player.AddComponent<PlayerControl>();
        control.moveSpeed = 10;
        control.stealRadius = 2;
        control.pickup = new AudioClip();
        OxygenManagement oxygen = player.AddComponent<OxygenManagement>();
        oxygen.maxOxygen = 30;
        oxygen.scoring = scoring;
        oxygen.highscores = board;
        player.AddComponent<WorldGeneration>().restrictNearbySpawningEnemiesDst = 30;

        // the templates that the world is generated from
        Transform world = new GameObject("World Objects").transform;
        // Templates become children of World Objects in this order, tank 0, innocent 1, enemy 2,
        // rock 3, and the tests pick them by that child index.
        Template("Oxygen Tank", "Oxygen", world).isTrigger = true;
        Template("Innocent", "Innocent", world).gameObject.AddComponent<Follower>();
        Template("Enemy", "Enemy", world).gameObject.AddComponent<EnemyWanderAI>();
        Template("Rock", "Untagged", world);

        new GameObject("Sign").AddComponent<TextHover>().transform.position = new Vector3(0, 3, 10);
    }

    static Collider Template(string name, string tag, Transform world)
    {
        GameObject template = new GameObject(name) { tag = tag };
        // Instantiate copies this inactive flag, so a clone stays out of play until it is
        // activated, as the tests' Place does.
        template.SetActive(false);
        template.transform.SetParent(world);
        return template.AddComponent<Collider>();
    }

    public static void Main(string[] args)
    {
        if (args.Length > 0) { highscoresUrl = args[0]; }
        SceneManager.scenes.Add(Scene);
        // LoadScene only records the index, and the scene is built at the end of a frame, so one
        // frame runs before any input is read.
        SceneManager.LoadScene(0);
        Host.Frame();

        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A trailing number is the frame count: "w d 50" holds W and D for 50 frames, while a
            // line with no number, or an empty one, runs one frame.
            int frames = words.Length > 0 && int.TryParse(words[^1], out frames) ? frames : 1;
            // Other words are KeyCode names in any case; an unknown name makes Enum.Parse throw
            // and the program stops.
            Host.keys = words.Where(w => !int.TryParse(w, out _)).Select(w => Enum.Parse<KeyCode>(w, true)).ToHashSet();
            for (int i = 0; i < frames && !Host.quit; i++) { Host.Frame(); }

            PlayerControl player = UnityEngine.Object.FindObjectOfType<PlayerControl>();
            Vector3 p = player ? player.transform.position : Vector3.zero;
            // After the player's death the board text is printed instead; the tests expect
            // generated world objects on layer 9.
            Console.WriteLine(player ? $"{Time.time:0.00}s: player at ({p.x:0.00}, {p.z:0.00}), {player.GetComponent<Animator>().state}, footsteps "
                + $"{(player.GetComponent<AudioSource>().isPlaying ? "on" : "off")}, {Host.objects.Count(g => g.layer == 9 && g.activeSelf)} world objects"
                : GameObject.Find("Highscores").GetComponent<Text>().text);
        }
    }
}
