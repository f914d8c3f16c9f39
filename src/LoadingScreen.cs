/*
 * After its Start, waits showTime seconds and then raises splashScreenOver once; resetEvents
 * removes every listener.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public delegate void SplashScreenOverHandler();
	public event SplashScreenOverHandler splashScreenOver;

	public float showTime = 2;
	private float startTime = -1;

	void Start()
	{
		startTime = Time.time;
	}

	void Update()
	{
		if(startTime != -1 && Time.time - startTime >= showTime)
		{
			// Back to -1 so the event is raised only once.
			startTime = -1;
			if(splashScreenOver != null)
			{
				splashScreenOver();
			}
		}
	}

	public void resetEvents()
	{
		splashScreenOver = null;
	}
}
