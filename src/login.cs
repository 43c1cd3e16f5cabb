/*
 * Registers a player by name from a Unity screen. Tapping sign-in with an empty name shows an
 * alert; otherwise a coroutine sends the device identifier and escaped name to a web service. On
 * success the returned user id is saved in PlayerPrefs under "userid" and the level scene loads.
 * On a request error the same alert panel shows a connection message, and its OK button only hides
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

public class login : MonoBehaviour {


	//For alert 
	public GameObject alertview;
	public GameObject loadingview;
	public InputField username;
	public Text titletext;
	public Text messagetext;
	public Button alertok;
	public Button signin;

	public Image backgroundimage;
	public Sprite android;
	public Sprite iphone;

	void Start () {

		// On other platforms the image keeps the sprite set in the scene.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			backgroundimage.sprite = iphone;
		}

		if (Application.platform == RuntimePlatform.Android) {
			backgroundimage.sprite = android;
		}

		alertok.onClick.AddListener (alertokaction);
		signin.onClick.AddListener (signinaction);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void signinaction(){
		// Only an exactly empty field is rejected, so a name of spaces is sent.
		if (username.text == string.Empty) {
			alertview.SetActive (true);
			titletext.text = "Alert";
			messagetext.text = "Please enter the username";
		} else {
			loadingview.SetActive (true);
			StartCoroutine (loginapi ());
		}
	}

	public void alertokaction(){
		alertview.SetActive (false);

	}

	IEnumerator loginapi(){
		string url = "http://www.gameservice.example/bubble/webservice/add-user.php?udid="+WWW.EscapeURL (SystemInfo.deviceUniqueIdentifier)+"&username="+WWW.EscapeURL (username.text);
		WWW www = new WWW (url);
		yield return www;
		// The loading panel is hidden after the request finishes, whether or not it failed.
		loadingview.SetActive (false);
		Debug.Log (www.data);
		if (www.error == null) {
			JsonData json = JsonMapper.ToObject (www.data);
			// Reads user_id nested under status in the JSON reply and stores it as a string that
			// persists across sessions.
			PlayerPrefs.SetString ("userid", json ["status"] ["user_id"].ToString ());
			SceneManager.LoadScene ("LevelScreen");

		} else {
			alertview.SetActive (true);
			titletext.text = "Alert";
			messagetext.text = "Check the internet connection";
		}
	}
}
