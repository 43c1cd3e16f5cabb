using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class balldesign : MonoBehaviour
{
    public static int totalscore;
    // Names of the bubbles on the board.
    public static ArrayList allBubbles;
    public static string checkgameover;
    public GameObject shooter;
    string[] colours = { "purple", "blue", "green", "yellow", "pink", "red", "sky" };
    int level;
    int colourCount;
    int ballTotal;
    int made;
    System.Random random;

    // Use this for initialization
    void Start()
    {
        totalscore = 0;
        allBubbles = new ArrayList();
        checkgameover = "no";
        // The level button's name is its number.
        level = int.Parse(PlayerPrefs.GetString("level"));
        // Seeded with the level, so a level is the same each time.
        random = new System.Random(level);
        int rows = Mathf.Min(9, 3 + (level - 1) / 10);
        colourCount = Mathf.Min(7, 3 + (level - 1) / 20);

        float top = GameObject.FindWithTag("topwall").transform.position.y;
        int left = Mathf.CeilToInt(GameObject.FindWithTag("leftwall").transform.position.x + 2);
        float right = GameObject.FindWithTag("rightwall").transform.position.x - 2;
        for (int r = 0; r < rows; r++)
        {
            // Rows are 1.8 apart; even rows sit on even x, odd rows on odd x.
            for (int x = left; x <= right; x++)
            {
                if ((x % 2 + 2) % 2 != r % 2)
                {
                    continue;
                }
                GameObject bubble = MakeBall("bubble" + allBubbles.Count, new Vector3(x, top - 1 - 1.8f * r, 0));
                allBubbles.Add(bubble.name);
            }
        }
        ballTotal = allBubbles.Count;
        PlayerPrefs.SetInt("ballCount", ballTotal);
        GenerateBall();
    }

    GameObject MakeBall(string ballname, Vector3 position)
    {
        GameObject ball = new GameObject(ballname);
        ball.tag = colours[random.Next(colourCount)];
        ball.transform.position = position;
        ball.AddComponent<CircleCollider2D>().radius = 1;
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        return ball;
    }

    public void GenerateBall()
    {
        if (PlayerPrefs.GetInt("ballCount") > 0)
        {
            GameObject ball = MakeBall("ball" + made++, shooter.transform.position);
            ball.transform.parent = shooter.transform;
            ball.AddComponent<TrailRenderer>().enabled = false;
            ball.AddComponent<Throws>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A cleared board: 3 stars with at least half of the balls left, 2 with any left, else 1.
        if (allBubbles.Count == 0)
        {
            int ballsLeft = PlayerPrefs.GetInt("ballCount");
            PlayerPrefs.SetInt("passedlevel", Mathf.Max(PlayerPrefs.GetInt("passedlevel"), level));
            PlayerPrefs.SetInt("level" + level, ballsLeft * 2 >= ballTotal ? 3 : ballsLeft > 0 ? 2 : 1);
            SceneManager.LoadScene("LevelScreen");
        }
        // A bubble below the line, or the last ball landed with bubbles left.
        else if (checkgameover == "yes" || (PlayerPrefs.GetInt("ballCount") <= 0 && Throws.throwcheck == "yes"))
        {
            SceneManager.LoadScene("LevelScreen");
        }
    }
}
