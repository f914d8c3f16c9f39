/*
 * Reads key=value lines from the Localization text resource into a table; GetText gives a key's
 * text, or the key itself when it has none.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager {

	private Dictionary<string, string> texts = new Dictionary<string, string>();

	// The table is Resources/Localization.txt, one key=value a line.
	public LocalizationManager()
	{
		TextAsset table = Resources.Load("Localization") as TextAsset;
		foreach(var line in table.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			// A line with no = or an empty key is skipped; a repeated key keeps its last value.
			if(separator > 0)
			{
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
	}

	public string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
