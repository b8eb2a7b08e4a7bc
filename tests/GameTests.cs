/*
 * Drives the example scene with xUnit, frame by frame through Host, holding keys for a span of
 * game time and checking movement, animation, sound, lifetimes, world generation and the high
 * score board. Every test reloads scene 0 through Load, directly or by way of Die. A static
 * constructor starts the score service on port 5081 once, and the score tests point
 * Example.highscoresUrl at it, or at a port with nothing listening, before dying on an enemy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// the tests share the one scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // the example's scene, the player at the origin
    static PlayerControl Load()
    {
        // The scene list is static, so the example scene is registered only on the first load and
        // stays index 0.
        if (SceneManager.scenes.Count == 0) { SceneManager.scenes.Add(Example.Scene); }
        SceneManager.LoadScene(0);
        // The load happens at the end of a frame, so a frame must run before the new player can be
        // found.
        Run(0.02f);
        return Object.FindObjectOfType<PlayerControl>();
    }

    static void Run(float seconds, params KeyCode[] keys)
    {
        Host.keys = keys.ToHashSet();
        // Keys stay held for every frame of the call and are replaced by the next Run; 1 s at a
        // 0.02 s step would be 50 frames.
        for (int i = 0; i < MathF.Round(seconds / Time.deltaTime); i++) { Host.Frame(); }
    }

    // a clone of a template (0 tank, 1 innocent, 2 enemy) at x
    static GameObject Place(int template, float x)
    {
        GameObject clone = Object.Instantiate(GameObject.Find("World Objects").transform.GetChild(template).gameObject,
            new Vector3(x, 0, 0), Quaternion.identity);
        clone.SetActive(true);
        return clone;
    }

    [Fact]
    public void WalkingMovesAndTurnsThePlayer()
    {
        PlayerControl player = Load();
        Run(1, KeyCode.W, KeyCode.D);
        Transform t = player.transform;
        // Diagonal input should carry the player 9 units along (1,0,1) in 1 s, which is 9/√2 on x
        // and on z.
        Assert.Equal(new Vector3(1, 0, 1) * (9 / MathF.Sqrt(2)), t.position, (a, b) => Vector3.Distance(a, b) < 0.01f);
        Assert.Equal(Quaternion.LookRotation(new Vector3(1, 0, 1)).y, t.rotation.y, 0.001f);
        Assert.Equal("walk", player.GetComponent<Animator>().state);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);

        Vector3 stop = t.position;
        Run(0.1f);
        Assert.Equal(stop, t.position);
        Assert.Equal("idle", player.GetComponent<Animator>().state);
        Assert.False(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnOxygenTankRefillsTheAir()
    {
        PlayerControl player = Load();
        // Air lasts 30 s and 20 are used before the tank, so without the refill the next 15.2 s
        // would end it.
        Run(20);
        GameObject tank = Place(0, 2);
        Run(0.2f, KeyCode.D);
        Assert.False(tank);
        Run(15);
        Assert.True(player);
    }

    [Fact]
    public void TouchingAnEnemyKills()
    {
        PlayerControl player = Load();
        Place(2, 2);
        Run(0.2f, KeyCode.D);
        Assert.False(player);
    }

    [Fact]
    public void ThePlayerDiesWhenTheAirRunsOut()
    {
        PlayerControl player = Load();
        Run(29.9f);
        Assert.True(player);
        Run(0.2f);
        Assert.False(player);
    }

    [Fact]
    public void TheSignBobsAndFacesTheCamera()
    {
        Load();
        Transform sign = Object.FindObjectOfType<TextHover>().transform;
        float[] heights = Enumerable.Range(0, 150).Select(i => { Run(0.02f); return sign.position.y; }).ToArray();
        Assert.InRange(heights.Min(), 3, 3.05f);
        Assert.InRange(heights.Max(), 3.45f, 3.5f);
        Assert.Equal(Quaternion.LookRotation(Camera.main.transform.position - sign.position), sign.rotation);
    }

    /// <summary>
    /// Active non-player objects with a collider; the templates are inactive and the camera, sign
    /// and scoring objects have none, so these are generated clones.
    /// </summary>
    static GameObject[] Clones() => Host.objects.Where(g => g.activeSelf && g.GetComponent<Collider>() && g.tag != "Player").ToArray();

    /// <summary>
    /// Cells are 160 units wide and rounded to the nearest, so x = 168 falls in cell 1, and the
    /// first check expects nine distinct cells.
    /// </summary>
    static int Cell(float at) => (int)MathF.Round(at / 160);

    [Fact]
    public void TheWorldIsGeneratedAroundThePlayer()
    {
        PlayerControl player = Load();
        Run(0.02f);
        GameObject[] first = Clones();
        Assert.All(first, g => Assert.Equal(9, g.layer));
        Assert.Equal(9, first.Select(g => (Cell(g.transform.position.x), Cell(g.transform.position.z))).Distinct().Count());
        Assert.DoesNotContain(first, g => g.GetComponent<EnemyWanderAI>() && Vector3.Distance(g.transform.position, Vector3.zero) <= 30);

        // into the next cell east
        player.transform.position = new Vector3(168, 0, 0);
        Run(1.6f);
        GameObject[] added = Clones().Except(first).ToArray();
        Assert.NotEmpty(added);
        Assert.All(added, g => Assert.Equal(2, Cell(g.transform.position.x)));
    }

    [Fact]
    public void StealingTakesTheNearInnocentsPack()
    {
        PlayerControl player = Load();
        Run(20);
        // With stealRadius 2 only the innocent at 1.5 is in reach; its pack refills the air, so
        // the next 15 s are survived.
        GameObject far = Place(1, 3), near = Place(1, 1.5f);
        Run(0.02f, KeyCode.E);
        Assert.False(near);
        Assert.True(far);
        Assert.Equal("steal", player.GetComponent<Animator>().state);
        Run(15);
        Assert.True(player);
    }

    [Fact]
    public void EscapeQuits()
    {
        Load();
        Run(0.02f, KeyCode.Escape);
        Assert.True(Host.quit);
    }

    const string Service = "http://127.0.0.1:5081/api/addreturn/";

    static GameTests() => HighScores.Start("http://127.0.0.1:5081/");

    // dies on an enemy, with the scores sent to url; the board shows in the next frame
    string Die(string url)
    {
        Example.highscoresUrl = url;
        TouchingAnEnemyKills();
        Run(0.02f);
        return GameObject.Find("Highscores").GetComponent<Text>().text;
    }

    [Fact]
    public async Task BelowTheTopFiveThePlayersScoreFollows()
    {
        foreach (string entry in new[] { "100-a", "abc-b", "300-c", "500-d", "200-e", "400-f" })
        {
            // The service keeps one board per key for the whole run, so this test uses key two and
            // the death-and-reload test key one.
            await new HttpClient().GetStringAsync(Service + "two/" + entry);
        }
        string[] board = Die(Service + "two/").Split('\n');
        // The board expected is the five best numeric scores, an ellipsis, then the player's own
        // line.
        Assert.Equal(new[] { "HIGH SCORES", "500", "400", "300", "200", "100", "..." }, board[..7]);
        Assert.Matches(@"^[\d.]+  <-- You!$", board[7]);
    }

    [Fact]
    public void WithNoServiceTheErrorIsLogged()
    {
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        // Nothing listens on 5089, so the board keeps only its title and the error naming that
        // address goes to the console.
        Assert.Equal("HIGH SCORES", Die("http://127.0.0.1:5089/"));
        Console.SetOut(console);
        Assert.Contains("127.0.0.1:5089", log.ToString());
    }

    [Fact]
    public void ADeathPutsTheScoreOnTheBoardAndRLoadsTheSceneAgain()
    {
        Assert.Matches(@"^HIGH SCORES\n[\d.]+  <-- You!$", Die(Service + "one/"));
        Run(0.02f, KeyCode.R);
        Assert.True(Object.FindObjectOfType<PlayerControl>());
        Assert.Equal("HIGH SCORES", GameObject.Find("Highscores").GetComponent<Text>().text);
    }
}
