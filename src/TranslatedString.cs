/// <summary>
/// Inspector-set key of the strings table; str is that key's text.
/// </summary>
[System.Serializable]
public class TranslatedString
{
	public string key;

	public string str
	{
		get { return TextManager.translate[key]; }
	}
}
