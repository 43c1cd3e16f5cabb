// The host's part: builds each scene's objects with their names, tags, components and inspector
// values, as Unity does from its scene files. Art is a blank placeholder with a name.
// The screen is 540 x 960 pixels; the play screen's camera shows 30 pixels a world unit, so
// pixel (X, Y) is world (X / 30 - 9, Y / 30 - 16).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine.Load unloads every object and then calls Build through SceneManager.sceneLoader, so each
/// scene is made from nothing; a name not listed here gives an empty scene.
/// </summary>
static class Scenes
{
    public static void Build(string scene)
    {
        Console.WriteLine("scene " + scene);
        switch (scene)
        {
            case "StartScene":
                // AddComponent runs Awake at once, before the fields below are set, so the screen
                // scripts can rely on them only from Start, which runs at the start of the next
                // frame.
                var start = Make("LoadLevelScreen").AddComponent<LoadLevelScreen>();
                start.StartBtn = NewButton("StartBtn", null);
                start.source = Make("source").AddComponent<AudioSource>();
                start.ButtonClick = Make("ButtonClick").AddComponent<AudioSource>();
                start.backgroundimage = Background();
                (start.android, start.iphone) = (Art("android"), Art("iphone"));
                break;
            case "LoginScreen":
                var login = Make("login").AddComponent<login>();
                login.alertview = Make("alertview");
                login.titletext = Make("titletext", login.alertview.transform).AddComponent<Text>();
                login.messagetext = Make("messagetext", login.alertview.transform).AddComponent<Text>();
                login.alertok = NewButton("alertok", login.alertview.transform);
                // The dialog is hidden only after its children are made; while it is inactive,
                // Find cannot reach alertok.
                login.alertview.SetActive(false);
                login.loadingview = Make("loadingview");
                login.loadingview.SetActive(false);
                login.username = Make("username").AddComponent<InputField>();
                login.signin = NewButton("signin", null);
                login.backgroundimage = Background();
                (login.android, login.iphone) = (Art("android"), Art("iphone"));
                break;
            case "LevelScreen":
                var map = Make("LoadLevel").AddComponent<LoadLevel>();
                var content = Make("content");
                map.contentrect = content.AddComponent<RectTransform>();
                map.contentrect.rect = new Rect(0, 0, 350 * 150, 960);
                map.contentrect.offsetMax = new Vector2(350 * 150, 0);
                for (int i = 1; i <= 350; i++)
                {
                    // Buttons 150 pixels apart in a row, 5 world units apart.
                    var button = NewButton(i.ToString(), content.transform);
                    // Button 3, for example, sits at world x 10 with pixel offset 300.
                    button.transform.position = new Vector3((i - 1) * 5, 0, 0);
                    button.gameObject.AddComponent<RectTransform>().offsetMin = new Vector2((i - 1) * 150, 0);
                    Make("label", button.transform).AddComponent<Text>();
                    Make("star", button.transform).AddComponent<Image>();
                    string levelname = button.gameObject.name;
                    // Each listener passes its own button's name, "1" to "350", to
                    // levelbtn1Action.
                    button.onClick.AddListener(() => map.levelbtn1Action(levelname));
                }
                (map.share, map.rate, map.MoreApps) = (NewButton("share", null), NewButton("rate", null), NewButton("MoreApps", null));
                map.CharacterImg = Make("CharacterImg").AddComponent<Image>();
                // There are six button sprites, button0 to button5, and four star sprites, star0
                // to star3.
                map.buttonimg = Enumerable.Range(0, 6).Select(i => Art("button" + i)).ToArray();
                map.starimg = Enumerable.Range(0, 4).Select(i => Art("star" + i)).ToArray();
                map.source = Make("source").AddComponent<AudioSource>();
                map.ButtonClick = Make("ButtonClick").AddComponent<AudioSource>();
                break;
            case "PlayScreen":
                // Tagged MainCamera so that Camera.main finds it; the camera stays at the origin.
                var camera = Make("Main Camera", "MainCamera").AddComponent<Camera>();
                // Half the view is 16 units, so the 960-pixel height spans 32 units of 30 pixels
                // each, and the 540-pixel width spans 18 units, from x -9 to 9.
                camera.orthographicSize = 16;
                // A wall's position is its inner edge: the top wall's lower edge at y 15, the side walls' at x -9 and 9.
                Wall("topwall", new Vector3(0, 15, 0), new Vector2(22, 2), new Vector2(0, 1)).AddComponent<BubbleCheck>();
                Wall("leftwall", new Vector3(-9, 0, 0), new Vector2(2, 40), new Vector2(-1, 0));
                Wall("rightwall", new Vector3(9, 0, 0), new Vector2(2, 40), new Vector2(1, 0));
                // Centred at y -17, the 40 by 2 box spans y -18 to -16, just below the view.
                var bottom = Wall("bottom", new Vector3(0, -17, 0), new Vector2(40, 2), new Vector2(0, 0));
                // As a trigger it sends OnTriggerEnter2D to both objects instead of bouncing the
                // ball.
                bottom.GetComponent<BoxCollider2D>().isTrigger = true;
                bottom.AddComponent<DestroyBubbles>();
                var shooter = Make("shooter");
                // World y -12 is pixel y 120, so "point 270 120" lands on the shooter.
                shooter.transform.position = new Vector3(0, -12, 0);
                shooter.AddComponent<LaserRotation>();
                shooter.AddComponent<LaserEffect>();
                // Particle systems carry their own names as tags, so FindWithTag reaches them.
                Make("blastparticle", "blastparticle").AddComponent<ParticleSystem>();
                Make("floorblast", "floorblast").AddComponent<ParticleSystem>();
                foreach (var sound in new[] { "HitBubble", "BlastSound", "ThrowBubble" }) Make(sound).AddComponent<AudioSource>();
                // Made last: balldesign's Start, in the next frame, finds the walls by tag and
                // puts the first ball at the shooter, and all of these are in place by then.
                Make("balldesign").AddComponent<balldesign>().shooter = shooter;
                break;
        }
    }

    /// <summary>
    /// Objects are tagged Untagged unless a tag is given; the overload below takes a parent instead
    /// and leaves the tag at that default.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };

    static GameObject Make(string name, Transform parent)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        return made;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Button NewButton(string name, Transform parent)
    {
        var made = Make(name, parent);
        made.AddComponent<Image>().sprite = Art(name);
        return made.AddComponent<Button>();
    }

    static Image Background()
    {
        var image = Make("backgroundimage").AddComponent<Image>();
        image.sprite = Art("background");
        return image;
    }

    /// <summary>
    /// The name doubles as the tag that balldesign looks up; on the side and top walls the offset
    /// pushes the box outward by half its thickness, so the right wall spans x 9 to 11.
    /// </summary>
    static GameObject Wall(string tag, Vector3 position, Vector2 size, Vector2 offset)
    {
        var wall = Make(tag, tag);
        wall.transform.position = position;
        var box = wall.AddComponent<BoxCollider2D>();
        (box.size, box.offset) = (size, offset);
        return wall;
    }
}
