/*
 * Sets up one book page. Awake prepares the attached audio source to play the voice clip once
 * after delayToPlayVoice, muted when voice is off in DataManager. Start replaces the text of every
 * UILabel under textObjects with the localized text looked up using that text as key, and
 * subscribes to the loading screen's splashScreenOver event. When it fires, the page records its
 * book and page ids and starts the start-then-stand cycle on each animated object.
 */
using UnityEngine;
using System.Collections;

public class BookManager : MonoBehaviour {
	
	LoadingScreen loadingScreen;
	DataManager dataManager;
	LocalizationManager locManager;
	
	public int pageId;
	public int bookId;
	
	public AnimManager[] animatedObjects;
	public GameObject[] textObjects;

	public AudioClip voiceClipToPlay;
	public float delayToPlayVoice;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
		if(audio != null)
		{
			audio.loop = false;
			audio.playOnAwake = false;
			audio.clip = voiceClipToPlay;
			StartCoroutine("WaitAndPlayVoice");
			
			audio.mute = !dataManager.voiceOn;
		}
	}

	public void setVoiceOn(bool b)
	{
		audio.mute = !b;
	}

	private IEnumerator WaitAndPlayVoice()
	{
		yield return new WaitForSeconds(delayToPlayVoice);
		audio.Play();
	}
	
	
	// Use this for initialization
	void Start () 
	{
		locManager = dataManager.getLocalizationManager();
			
		loadingScreen = FindObjectOfType(typeof(LoadingScreen)) as LoadingScreen;
		loadingScreen.resetEvents();
		
		loadingScreen.splashScreenOver += new LoadingScreen.SplashScreenOverHandler(OnLoadingScreenComplete);
		
		foreach(var textObject in textObjects)
		{
			UILabel[] labels = textObject.GetComponentsInChildren<UILabel>();
			
			foreach(var label in labels)
			{
				label.text = locManager.GetText(label.text);
			}
		}
	}
	
	void OnLoadingScreenComplete() 
	{
		dataManager.SetCurrentBookAndPageById(bookId, pageId);
		
		foreach(var animObject in animatedObjects)
		{
			animObject.StartCoroutine("StartAnimCycle");
		}
	}
}
