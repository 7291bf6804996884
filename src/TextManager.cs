using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read once from Resources/strings ("key=value" lines). A missing key throws.
/// </summary>
public static class TextManager
{
	static Dictionary<string, string> _translate;

	public static Dictionary<string, string> translate
	{
		get
		{
			if (_translate == null)
			{
				_translate = new Dictionary<string, string>();
				foreach (string line in Resources.Load<TextAsset>("strings").text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
					{
						_translate[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
					}
				}
			}
			return _translate;
		}
	}
}
