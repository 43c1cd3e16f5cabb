/*
 * Plays level 1 or 2 through the host and checks layout, aiming, firing, snapping, popping,
 * falling and win or loss, using world positions and PlayerPrefs. Tests paint bubbles by tag to
 * set up colour matches, then fire or feed a collision directly.
 */
using UnityEngine;

public class PlayTests : GameTest
{
    /// <summary>Level n of the host's play screen, after its first two frames.</summary>
    void Play(int level)
    {
        PlayerPrefs.SetString("userid", "1");
        Start();
        Do("click StartBtn", "click " + level, "frames 2");
    }

    // 30 pixels a world unit, the screen's centre at world (0, 0).
    static string Pixel(float x, float y) => $"{(x + 9) * 30} {(y + 16) * 30}";

    /// <summary>
    /// Single throws unless exactly one board bubble lies within 0.01 of the point.
    /// </summary>
    static GameObject At(float x, float y) => balldesign.allBubbles.Cast<string>().Select(GameObject.Find)
        .Single(g => MathF.Abs(g.transform.position.x - x) < 0.01f && MathF.Abs(g.transform.position.y - y) < 0.01f);

    static GameObject Ball() => Get<Transform>("shooter").GetComponentsInChildren<Throws>()[0].gameObject;

    /// <summary>
    /// The tag is the bubble's colour, so painting decides which bubbles match.
    /// </summary>
    static void Paint(string colour, params GameObject[] bubbles)
    {
        foreach (var bubble in bubbles) bubble.tag = colour;
    }

    static GameObject[] Board() => balldesign.allBubbles.Cast<string>().Select(GameObject.Find).ToArray();

    /// <summary>Fires the ball at (x, y) and lets it land.</summary>
    void Fire(float x, float y) => Do("release " + Pixel(x, y), "frames 50");

    [Fact]
    public void LevelIsLaidOutTheSameEachTime()
    {
        Play(1);
        var layout = Board().Select(b => $"{b.tag} {b.transform.position}").ToArray();
        // Rows of 7, 8 and 7 make 22 bubbles, and the ball count starts at the same 22. Building
        // level 1 again must give the same tags and positions.
        Assert.Equal(7 + 8 + 7, layout.Length);
        Assert.Equal(22, PlayerPrefs.GetInt("ballCount"));
        Assert.Equal(new Vector3(-7, 12.2f, 0).ToString(), At(-7, 12.2f).transform.position.ToString());
        Assert.Equal(1, At(6, 10.4f).GetComponent<CircleCollider2D>().radius);
        Assert.Contains(Ball().tag, new[] { "purple", "blue", "green" });
        Play(1);
        Assert.Equal(layout, Board().Select(b => $"{b.tag} {b.transform.position}"));
    }

    [Fact]
    public void ShooterAndLaserFollowThePointer()
    {
        Play(1);
        Do("point " + Pixel(0, 10.4f));
        var laser = Field<Vector3[]>(Get<LineRenderer>("shooter"), "positions");
        // The laser's far point for this aim is (10.4 - 1 + 12) / 2 = 10.7.
        Assert.Equal((10.4f - 1 + 12) / 2, laser[1].y, 3);
        Do("point " + Pixel(4, 10));
        // A ratio of 4/22 for the pointer at (4, 10) fits a pivot 22 units below it, at y -12.
        // Pointing below the shooter must leave the aim unchanged.
        Assert.Equal(4 / 22f, Get<Transform>("shooter").up.x / Get<Transform>("shooter").up.y, 3);
        Do("point " + Pixel(-4, -10.5f));
        Assert.Equal(4 / 22f, Get<Transform>("shooter").up.x / Get<Transform>("shooter").up.y, 3);
        Do("release " + Pixel(4, 10), "frames 1");
        Assert.Equal(0, laser[1].y);
    }

    [Fact]
    public void ReleaseOverTheBoardFiresTheBall()
    {
        Play(1);
        var ball = Ball();
        // A release at y 14.5 must not fire, so the count stays 22. The release at y 10 does fire
        // and drops it to 21.
        Do("release " + Pixel(0, 14.5f));
        Assert.Equal(22, PlayerPrefs.GetInt("ballCount"));
        Do("release " + Pixel(0, 10));
        Assert.Equal(21, PlayerPrefs.GetInt("ballCount"));
        Assert.True(Field<bool>(Get<AudioSource>("ThrowBubble"), "playing"));
        Assert.True(ball.GetComponent<TrailRenderer>().enabled);
        Assert.Null(ball.transform.parent);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal("1", LaserEffect.lasercheck);
    }

    [Fact]
    public void BallSnapsBesideTheBubbleItHitsAndTopWallKnowsItsRow()
    {
        Play(1);
        var ball = Ball();
        Paint("sky", ball);
        Fire(0, 10.4f);
        // Rows are 1.8 apart, at 14, 12.2 and 10.4, so a hit on the bubble at (0, 10.4) lands one
        // row lower at 8.6, one column across.
        Assert.Equal(new Vector3(1, 8.6f, -0.1f).ToString(), ball.transform.position.ToString());
        Assert.Contains(ball.name, balldesign.allBubbles.Cast<string>());
        Assert.True(Field<bool>(Get<AudioSource>("HitBubble"), "playing"));
        Assert.Equal(Board().Where(b => b.transform.position.y == 14).Select(b => b.name), BubbleCheck.TopWallBubbleArray.Cast<string>());
    }

    [Fact]
    public void ThreeOfAColourPop()
    {
        Play(1);
        Paint("sky", Board());
        Paint("red", Ball(), At(0, 10.4f), At(2, 10.4f));
        // The ball and two reds pop. The board goes 22 + 1 - 3 = 20, and the score is 300.
        Fire(0, 10.4f);
        Assert.Equal(300, balldesign.totalscore);
        Assert.Equal(20, balldesign.allBubbles.Count);
        Assert.True(Field<bool>(Get<AudioSource>("BlastSound"), "playing"));
        Assert.True(Field<bool>(Get<ParticleSystem>("blastparticle"), "playing"));
        Assert.Equal(0, Get<ParticleSystem>("blastparticle").transform.position.x);
    }

    [Fact]
    public void BubblesCutOffFromTheTopFallAndScoreAtTheBottom()
    {
        Play(1);
        Paint("sky", Board());
        Paint("blue", Ball(), At(2, 14), At(4, 14), At(6, 14), At(3, 12.2f), At(5, 12.2f), At(7, 12.2f), At(2, 10.4f));
        var falling = new[] { At(4, 10.4f), At(6, 10.4f) };
        // Eight blues pop, giving 800. The bubbles at (4, 10.4) and (6, 10.4) lose their link to
        // the top and fall, so 23 - 8 - 2 = 13 remain. Landing adds 200 each, giving 1200.
        Fire(2, 10.4f);
        Assert.Equal(800, balldesign.totalscore);
        Assert.Equal(13, balldesign.allBubbles.Count);
        Assert.All(falling, b => Assert.True(b.GetComponent<CircleCollider2D>().isTrigger));
        Do("frames 100");
        Assert.Equal(1200, balldesign.totalscore);
        Assert.All(falling, b => Assert.False(b));
        Assert.True(Field<bool>(Get<ParticleSystem>("floorblast"), "playing"));
    }

    [Fact]
    public void NextBallComesAfterEachThrow()
    {
        Play(1);
        var first = Ball();
        Paint("sky", first);
        Fire(0, 10.4f);
        Assert.NotSame(first, Ball());
        // lasercheck goes back to 0 when the ball lands, and the laser shows again on the next
        // frame.
        Assert.Equal("0", LaserEffect.lasercheck);
        Do("frames 1");
        Assert.True(Field<Vector3[]>(Get<LineRenderer>("shooter"), "positions")[1].y > 0);
    }

    [Fact]
    public void ClearedBoardStoresLevelAndStars()
    {
        PlayerPrefs.SetInt("passedlevel", 4);
        Play(2);
        Paint("red", Board());
        Paint("red", Ball());
        Fire(0, 10.4f);
        // Clearing level 2 must not lower passedlevel from 4, while level2 records three stars.
        Assert.Equal(4, PlayerPrefs.GetInt("passedlevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("level2"));
        Assert.NotNull(GameObject.Find("LoadLevel"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LostLevelStoresNothing(bool bubbleBelowTheLine)
    {
        Play(1);
        Paint("sky", Ball());
        // The two ways to lose are a bubble moved below the line at y -11 and firing the last
        // ball. Either way nothing is stored.
        if (bubbleBelowTheLine) At(6, 10.4f).transform.position = new Vector3(6, -11, 0);
        else PlayerPrefs.SetInt("ballCount", 1);
        Fire(0, 10.4f);
        Assert.NotNull(GameObject.Find("LoadLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("passedlevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("level1"));
    }

    // Throws' rules: a top-wall hit snaps x to an even column; a side hit goes two across unless
    // that comes within 2 of a wall; hits above and below go to the next row, away from a wall.
    [Theory]
    [InlineData(0, 15, 3.4f, 0, 4, 14)]
    [InlineData(0, 15, -1.5f, 0, -2, 14)]
    [InlineData(0, 14, -1, 14, -2, 14)]
    [InlineData(6, 14, 7, 14, 7, 12.2f)]
    [InlineData(0, 10.4f, -0.5f, 11.3f, -1, 12.2f)]
    [InlineData(1, 12.2f, 0.5f, 11.3f, 0, 10.4f)]
    [InlineData(-7, 12.2f, -7.5f, 11.3f, -6, 10.4f)]
    public void SnapRules(float struckX, float struckY, float hitX, float hitY, float x, float y)
    {
        Play(1);
        var ball = Ball();
        Paint("sky", ball);
        ball.transform.position = new Vector3(hitX, hitY, 0);
        var struck = struckY == 15 ? GameObject.Find("topwall") : At(struckX, struckY);
        // The collision is handed to the ball directly, so the snap follows only from the struck
        // object and the contact point.
        ball.GetComponent<Throws>().OnCollisionEnter2D(new Collision2D { gameObject = struck, contacts = new[] { new ContactPoint2D { point = new Vector2(hitX, hitY) } } });
        Assert.Equal(new Vector3(x, y, -0.1f).ToString(), ball.transform.position.ToString());
    }

    [Fact]
    public void BlastBubbleListsSameColourNeighbours()
    {
        Play(1);
        Paint("red", Board());
        var bubble = At(-1, 12.2f);
        // BlastBubble is added at run time. The expected list is the red colliders within 1.2, in
        // OverlapCircleAll's order, up to the first one that is not red. The printed list type
        // shows the component logged its list.
        Do("add BlastBubble " + bubble.name, "frames 2");
        var near = Physics2D.OverlapCircleAll(bubble.transform.position, 1.2f, 1);
        Assert.Equal(near.TakeWhile(c => c.gameObject.tag == "red").Select(c => c.gameObject.name), Field<List<string>>(bubble.GetComponent<BlastBubble>(), "bubblesList"));
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.Contains("System.Collections.Generic.List`1[System.String]", output.ToString());
    }
}
