/*
 * Builds the level-select screen: it finds 350 buttons by name, scrolls the content toward the
 * player's progress, labels each button, shows its stored stars, unlocks those up to the stored
 * passedlevel and slides a character image toward the next level during the first second. It also
 * wires more-apps, rate and share buttons; share saves a screenshot and opens an Android share
 * intent. All progress comes from PlayerPrefs keys "passedlevel", "level" plus a number, and
 * "sound".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System;

public class LoadLevel : MonoBehaviour {

    /// <summary>
    /// Index i holds the button for level i+1.
    /// </summary>
    Button[] levelbtn;
    public AudioSource source;
    public AudioSource ButtonClick;
    public static AudioClip BackGroundSound;
    public Sprite[] buttonimg;
    public Sprite[] starimg;
    public Image CharacterImg;
    /// <summary>
    /// Seconds since the scene started; drives the one-second slide in Update.
    /// </summary>
    float lerptime;
    int makeLevel;
    public RectTransform contentrect;
    public Button share;
    public Button rate;
    public Button MoreApps;
   
	// Use this for initialization
	void Awake () {
        
    }
    /// <summary>
    /// Lifts a button position by 0.8 so the character sits above the button.
    /// </summary>
    Vector3 makevector(Vector3 position)
    {
        return new Vector3(position.x, position.y + 0.8f, position.z);
    }
    /// <summary>
    /// On platforms other than iOS and Android nothing opens.
    /// </summary>
    void MoreAppsAction()
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("https://itunes.apple.com/us/app/forest-for-pocket-ball/id1135412588?mt=8");
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valberen.pokemongo&hl=en");
        }
    }
    void shareaction() {
        Debug.Log("share action");
        StartCoroutine(startco());
    }
        
        void rateaction()
    {
        if(Application.platform==RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=1141845148&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
        }
 
        if (Application.platform == RuntimePlatform.Android)
        {
            
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.welnolix.bubble&hl=en");
        }

    }

    void Start()
    {
       
        Debug.Log(contentrect.rect.width);
        MoreApps.onClick.AddListener(MoreAppsAction);
        // Share gets a listener on Android and is hidden on iOS; elsewhere it stays visible with
        // no action.
        if (Application.platform == RuntimePlatform.Android)
        {
            share.onClick.AddListener(shareaction);
        }

        if(Application.platform==RuntimePlatform.IPhonePlayer)
        {
            share.gameObject.SetActive(false);
        }
        rate.onClick.AddListener(rateaction);
        
        makeLevel = 350;
        levelbtn = new Button[makeLevel];


        for (int i  = 0; i < levelbtn.Length; i++)
        {
            // Every button must exist in the scene under its level number as name, from "1" to
            // "350".
            levelbtn[i] = GameObject.Find((i + 1).ToString()).GetComponent<Button>();

        }

       
        // Scrolls so the button after the last passed level sits near the left, e.g. passedlevel
        // 10 and that button's offsetMin.x 2000 give a left offset of -1900; at 350 or more the
        // index drops by one to stay within the array.
        if (PlayerPrefs.GetInt("passedlevel") > 2)
        {
            if (PlayerPrefs.GetInt("passedlevel") < makeLevel)
            {
                contentrect.offsetMin = new Vector2(-levelbtn[PlayerPrefs.GetInt("passedlevel")].GetComponent<RectTransform>().offsetMin.x+100, contentrect.offsetMin.y);

                contentrect.offsetMax = new Vector2(contentrect.offsetMax.x - levelbtn[PlayerPrefs.GetInt("passedlevel")].GetComponent<RectTransform>().offsetMin.x+100, contentrect.offsetMax.y);
            }
            else {
                contentrect.offsetMin = new Vector2(-levelbtn[PlayerPrefs.GetInt("passedlevel")-1].GetComponent<RectTransform>().offsetMin.x+100, contentrect.offsetMin.y);

                contentrect.offsetMax = new Vector2(contentrect.offsetMax.x - levelbtn[PlayerPrefs.GetInt("passedlevel")-1].GetComponent<RectTransform>().offsetMin.x+100, contentrect.offsetMax.y);

            }
        }
         // The character starts above the last passed level's button, or the first button when
         // none is passed.
         if (PlayerPrefs.GetInt("passedlevel") == 0)
        {
            CharacterImg.transform.position = makevector(levelbtn[0].transform.position); 
        }
        else
        {
            CharacterImg.transform.position = makevector(levelbtn[PlayerPrefs.GetInt("passedlevel")-1].transform.position);
        }

        source.Play();
        for (int i = 0; i < makeLevel; i++)
        {
            
			// GetComponentsInChildren includes the button's own Image, so Image index 1 is a child
			// image used for stars.
			levelbtn[i].GetComponentsInChildren<Text>()[0].text =(i+1).ToString();
		
           // The star sprite index is the stored value for that level, 0 when the key is absent.
           levelbtn[i].GetComponentsInChildren<Image>()[1].sprite = starimg[PlayerPrefs.GetInt("level" + (i+1))];
            // Buttons up to index passedlevel unlock, so the next unplayed level is playable.
            if (i <= PlayerPrefs.GetInt("passedlevel"))
            {
                int imgIndex;
                // The six sprites repeat in order; for i up to 5, i % 6 equals i, and e.g. i = 13
                // gives sprite 1.
                if (i > 5)
                {
                    imgIndex = i % 6;
                }
                else
                {
                    imgIndex = i;
                }
                levelbtn[i].image.sprite = buttonimg[imgIndex];
            }
            else
            {
                levelbtn[i].interactable = false;
            }
            
        }

        // A stored 1 means the player turned sound off.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            source.mute = true;
            ButtonClick.mute = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if(Application.platform==RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("StartScene");
            }
        }
        
        // Lerp clamps t, but the guard stops movement after one second, e.g. at 0.5 s the
        // character is halfway from the passed button to the next one; it is skipped when nothing
        // or everything is passed, where the next index would not exist.
        lerptime = lerptime + Time.deltaTime;
        if (lerptime <= 1f && PlayerPrefs.GetInt("passedlevel") != 0 && PlayerPrefs.GetInt("passedlevel") < makeLevel)
        {
            CharacterImg.transform.position = Vector3.Lerp(makevector(levelbtn[PlayerPrefs.GetInt("passedlevel") - 1].transform.position), makevector(levelbtn[PlayerPrefs.GetInt("passedlevel")].transform.position), lerptime);
        }
    }
    /// <summary>
    /// Stores the chosen name under "level", a different key from the per-level star keys, before
    /// loading PlayScreen.
    /// </summary>
    public void levelbtn1Action(string levelname)
    {
        ButtonClick.Play();
        PlayerPrefs.SetString("level", levelname);
        SceneManager.LoadScene("PlayScreen");
    }
    IEnumerator startco()
    {
        // Waiting for end of frame lets the frame finish rendering before ReadPixels copies the
        // screen.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
       

        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The PNG bytes are already encoded, so the texture can be freed.
        Destroy(screenTexture);
        // The timestamp to the second gives each capture its own file name.
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        File.WriteAllBytes(destination, dataToSave);

        if (!Application.isEditor)
        {
            // The Android intent is of type text/plain and carries a subject and a message; the
            // call runs on any non-editor build, though only Android wires the button.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Bubble for Pokemon GO");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "You have invited to play game Pokemon In Forest.You can download at following link:https://play.google.com/store/apps/details?id=com.welnolix.bubble&hl=en");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }
}
