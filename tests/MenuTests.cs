/*
 * Drives the start screen, sign-in and level map through host commands, then checks objects found
 * by name, PlayerPrefs and the lines printed to output. Preferences a test needs are written
 * before Start so the host finds them when it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTests : GameTest
{
    [Fact]
    public void StartScreenPlaysMusicAndSendsNewPlayerToLogin()
    {
        Start(RuntimePlatform.Android);
        Do("frames 1");
        Assert.True(Field<bool>(Get<AudioSource>("source"), "playing"));
        Assert.False(Get<AudioSource>("source").mute);
        Assert.Equal("android", Get<Image>("backgroundimage").sprite.name);
        Do("click StartBtn");
        Assert.NotNull(GameObject.Find("login"));
    }

    [Fact]
    public void StartScreenMutesAndSendsKnownPlayerToLevels()
    {
        // sound 1 is the muted setting, as the ButtonClick assertion shows, and a stored userid
        // sends Start to the level map rather than to login.
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetString("userid", "7");
        Start();
        Do("frames 1");
        Assert.True(Get<AudioSource>("ButtonClick").mute);
        Do("click StartBtn");
        Assert.NotNull(GameObject.Find("LoadLevel"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.IPhonePlayer, false)]
    public void EscapeQuitsOnAndroidOnly(RuntimePlatform platform, bool quits)
    {
        Start(platform);
        Do("key escape");
        Assert.Equal(quits, Application.quit);
    }

    [Fact]
    public void EmptyNameShowsAlertThatOkHides()
    {
        Start();
        // Signing in with nothing typed must show the alert text; alertok must then close it
        // without leaving a loading view.
        Do("click StartBtn", "click signin");
        Assert.Equal("Please enter the username", Get<Text>("messagetext").text);
        Do("click alertok");
        Assert.Null(GameObject.Find("alertview"));
        Assert.Null(GameObject.Find("loadingview"));
    }

    [Fact]
    public void SignInStoresUserIdFromTheService()
    {
        var service = new GameService(0);
        // WWW builds its HttpClient without a handler, so the process-wide DefaultProxy sends its
        // request to the local service. The setting stays in place after this test.
        HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + service.Port);
        Start();
        // The name holds a space and an ampersand, so the service only gets the whole name if what
        // is sent is escaped.
        Do("click StartBtn", "type username ann & bob", "click signin");
        // The loading view stays up while the request is pending; the frame after it must be
        // enough for the reply to be handled.
        Assert.NotNull(GameObject.Find("loadingview"));
        Do("frames 1");
        service.Stop();
        Assert.Equal("1", PlayerPrefs.GetString("userid"));
        Assert.NotNull(GameObject.Find("LoadLevel"));
    }

    [Fact]
    public void SignInWithoutServiceAlerts()
    {
        var service = new GameService(0);
        // The service is stopped before sign-in, so the request fails and WWW catches the
        // exception into error. The alert must appear, and userid keeps GetString's empty default.
        HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:" + service.Port);
        service.Stop();
        Start();
        Do("click StartBtn", "type username ann", "click signin", "frames 1");
        Assert.Null(GameObject.Find("loadingview"));
        Assert.Equal("Check the internet connection", Get<Text>("messagetext").text);
        Assert.Equal("", PlayerPrefs.GetString("userid"));
    }

    /// <summary>
    /// passedlevel 4 means levels 1 to 4 are cleared and 5 is next. level2 3 gives level 2 three
    /// stars, and level 3, with no key, reads 0 through GetInt.
    /// </summary>
    void OpenMap(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        PlayerPrefs.SetString("userid", "1");
        PlayerPrefs.SetInt("passedlevel", 4);
        PlayerPrefs.SetInt("level2", 3);
        Start(platform);
        Do("click StartBtn", "frames 1");
    }

    [Fact]
    public void MapUnlocksClearedLevelsAndMovesCharacterToNext()
    {
        OpenMap();
        Assert.Equal("12", Get<Button>("12").GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("star3", Get<Button>("2").GetComponentsInChildren<Image>()[1].sprite.name);
        Assert.Equal("star0", Get<Button>("3").GetComponentsInChildren<Image>()[1].sprite.name);
        Assert.Equal("button4", Get<Button>("5").image.sprite.name);
        Assert.True(Get<Button>("5").interactable);
        Assert.False(Get<Button>("6").interactable);
        // Time.deltaTime is fixed at 0.02, so 60 frames are 1.2 seconds, after which the character
        // must reach x 20, the next level's spot.
        Assert.Equal(-500, Get<RectTransform>("content").offsetMin.x);
        Assert.InRange(Get<Image>("CharacterImg").transform.position.x, 15, 15.2f);
        Do("frames 60");
        Assert.Equal(20, Get<Image>("CharacterImg").transform.position.x, 3);
        Assert.Equal(0.8f, Get<Image>("CharacterImg").transform.position.y, 3);
    }

    [Fact]
    public void LevelButtonStoresLevelAndPlays()
    {
        OpenMap();
        // Level 6 is not interactable, so clicking it must change nothing; only the click on 5
        // stores the level and opens play.
        Do("click 6", "click 5");
        Assert.Equal("5", PlayerPrefs.GetString("level"));
        Assert.NotNull(GameObject.Find("balldesign"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "https://play.google.com/store/apps/details?id=com.welnolix.bubble&hl=en")]
    [InlineData(RuntimePlatform.IPhonePlayer, "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=1141845148&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software")]
    [InlineData(RuntimePlatform.LinuxPlayer, null)]
    public void RateAndMoreAppsOpenThePlatformsStore(RuntimePlatform platform, string rateUrl)
    {
        OpenMap(platform);
        Do("click rate", "click MoreApps");
        // Application.OpenURL prints each address as a line starting "open ". On Android and
        // iPhone, rate and MoreApps print one each, two in all. The Linux player prints none.
        var opened = output.ToString().Split('\n').Where(l => l.StartsWith("open ")).ToArray();
        Assert.Equal(rateUrl == null ? 0 : 2, opened.Length);
        if (rateUrl != null) Assert.Equal("open " + rateUrl, opened[0]);
    }

    [Fact]
    public void ShareSavesScreenshotAndSendsIntentOnAndroid()
    {
        OpenMap(RuntimePlatform.Android);
        Do("click share");
        // Texture2D has no renderer and encodes its blank pixels, so only the PNG signature's
        // first four bytes are checked.
        var png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        // AndroidJavaObject prints the call with the intent's ToString. GetStatic turns
        // ACTION_SEND into android.intent.action.SEND. setAction and setType store Action and
        // Type, because Call<T> drops the first three letters of the method name, and putExtra
        // stores its key.
        Assert.Contains("startActivity(android.content.Intent {Action=android.intent.action.SEND, Type=text/plain, android.intent.extra.SUBJECT=", output.ToString());
    }

    [Fact]
    public void ShareIsHiddenOnIPhone()
    {
        OpenMap(RuntimePlatform.IPhonePlayer);
        Assert.Null(GameObject.Find("share"));
    }
}
