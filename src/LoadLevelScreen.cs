/*
 * Runs the start screen: picks the background sprite by platform, plays background music unless
 * the "sound" preference is 1, and on Start sends the player to LoginScreen when no "userid" is
 * stored, otherwise to LevelScreen. On Android the back key quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadLevelScreen : MonoBehaviour {
	public Button StartBtn;
	public AudioSource source;
	public AudioSource ButtonClick;
	public static AudioClip BackGroundSound;
    public Image backgroundimage;
    public Sprite android;
    public Sprite iphone;
	// Use this for initialization
	void Awake () {
			
	}

	void Start () {
        if(Application.platform==RuntimePlatform.IPhonePlayer)
        {
            backgroundimage.sprite = iphone;
        }
        
        if (Application.platform == RuntimePlatform.Android)
        {
             backgroundimage.sprite = android;
            
        }
        source.Play ();
		
		// The lambda defers to onClickAction, which plays the click sound before changing scene.
		StartBtn.onClick.AddListener(()=>{onClickAction();});

        if (PlayerPrefs.GetInt("sound") == 1)
        {

            source.mute = true;
            ButtonClick.mute = true;
        }
        

    }
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.Quit();
            }
        }
    }
	void onClickAction()
    {
        ButtonClick.Play();
        // GetString returns an empty string for a missing key, so a first run goes to login.
        if (PlayerPrefs.GetString("userid") == string.Empty)
        {
            SceneManager.LoadScene("LoginScreen");
        }
        else
        {
            SceneManager.LoadScene("LevelScreen");
        }
    }
}
