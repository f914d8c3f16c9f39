// Stand-in for NGUI's label, which can't be had here: setting its text prints what it now shows.
using UnityEngine;

public class UILabel : MonoBehaviour {

	private string shown;

	public string text
	{
		get { return shown; }
		set
		{
			shown = value;
			Debug.Log(gameObject.name + " shows: " + value);
		}
	}
}
