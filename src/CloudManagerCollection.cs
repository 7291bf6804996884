/*
 * Builds the save data that goes to the cloud and merges cloud data back into the local save.
 * getStringToCloud joins the five-character stats of every level from three key ranges of
 * prefLevelsStats, then adds "|" and the arcade high score. length and fill each rebuild that
 * string, so they agree only if the save does not change between the two calls. sync merges
 * incoming level records and keeps the higher score. register_onchange makes any change to either
 * value raise the given callback.
 */
using UnityEngine;
using System.Text;
using Cloud;

public class CloudManagerCollection : Cloud.DataBehaviour {

	private static CloudManagerCollection _instance;
	public static CloudManagerCollection Instance
	{
		get {
			return _instance;
		}
	}
	
	void Awake(){
		// A second copy removes its component and its GameObject, so the first instance stays the
		// one that Instance returns.
		if (_instance != null && _instance != this){

			Destroy(this);
			
			Destroy(this.gameObject);
			
			return;
		}
		
		_instance = this;
		
		// Keeps the first instance alive across scene loads.
		DontDestroyOnLoad (this);	
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	private string getStringToCloud(){
		StringBuilder builder = new StringBuilder();
		// The loop runs over 40*(ChaptersPerMode+AdditionalChaptersPerMode) slots that map onto
		// three key ranges. With ChaptersPerMode=2 and AdditionalChaptersPerMode=1, slots 0–79
		// read keys 1–80, slots 80–99 read keys 2041–2060, and slots 100–119 read keys 4081–4100.
		for(int value = 0; value < 2 * (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20; ++value){
			if(value + 1 >= 1 && value + 1 <= 2*(SaveVar.ChaptersPerMode*20)){
				builder.Append(SaveVar.Instance.prefLevelsStats[value+1]);
			}
			else if(value + 1 > 2*(SaveVar.ChaptersPerMode*20) && value + 1 <= 2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20){
				builder.Append(SaveVar.Instance.prefLevelsStats[value-2*(SaveVar.ChaptersPerMode*20)+SaveVar.ChaptersPerMode*20 + 2001]);
			}
			else if(value + 1 > 2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20 && value + 1 <= 2 * ((SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)){
				builder.Append(SaveVar.Instance.prefLevelsStats[value-(2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20) + 2*SaveVar.ChaptersPerMode*20 + 4001]);
			}
		}

		// The "|" splits the level records from the score, and sync relies on it.
		builder.Append("|");
		builder.Append(SaveVar.Instance.prefHighScore.val);
		return builder.ToString();
	}

	public override int length() {
		string data = getStringToCloud();
		
		Debug.Log("Data sent : " + data);
		byte[] result = System.Text.Encoding.UTF8.GetBytes (data);
		// fill must write exactly this many bytes, so both calls build the string the same way.
		return result.Length;
	}

	public override void fill(byte[] data, int start) {
		string toSend = getStringToCloud();
		
		Debug.Log("Data sent : " + toSend);
		byte[] result = System.Text.Encoding.UTF8.GetBytes (toSend);
		foreach (var item in result) {
			// Writes from start onward with no bounds check, so the caller must size data using
			// length().
			data[start++] = item;
		}
	}

	public override void sync(byte[] data, int start, int size, DataVersion exVersion) {
		string dataString = System.Text.Encoding.UTF8.GetString(data, start, size);

		Debug.Log("Data received : " + dataString);

		string[] stringSplited = dataString.Split("|".ToCharArray());

		Debug.Log("data lenght : " + data.Length);
		Debug.Log("data splited lenght : " + stringSplited[0].Length);
		// Each level record is five characters, so 600 characters before "|" means 120 levels.
		int levelsOfPlayer = stringSplited[0].Length / 5;
		Debug.Log("levels in cloud : " + levelsOfPlayer);
		
		// Levels past the current layout have no local record and are left out.
		for (int level = 0; level < levelsOfPlayer && level < 2 * (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20; ++level) {
			string tempString = string.Empty;
			int myLevel = 0;
			string compareString = string.Empty;
			if(level + 1 > 0 && level + 1 <= 2*(SaveVar.ChaptersPerMode*20)){
				myLevel = level+1;
				compareString = SaveVar.Instance.prefLevelsStats[myLevel];
			}
			else if(level + 1 > 2*(SaveVar.ChaptersPerMode*20) && level + 1 <= 2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20){
				myLevel = level - 2*(SaveVar.ChaptersPerMode*20) + SaveVar.ChaptersPerMode*20 + 2001;
				compareString = SaveVar.Instance.prefLevelsStats[myLevel];
			}
			else if(level + 1 > 2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20 && level + 1 <= 2 * ((SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)){
				myLevel = level-(2*(SaveVar.ChaptersPerMode*20) + SaveVar.AdditionalChaptersPerMode * 20) + 2*SaveVar.ChaptersPerMode*20 + 4001;
				compareString = SaveVar.Instance.prefLevelsStats[myLevel];
			}
			for (int bloc = 0; bloc < 5; ++bloc) {
				// Reads raw bytes and treats each one as a character, so this assumes one-byte
				// characters. start advances one byte per character.
				string value = ((char)data[start]).ToString();
				if(bloc == 0){
					// The first character becomes F if either side has F. Every other character
					// becomes T if either side has T. For example, cloud "TFTFF" and local "TTFFT"
					// merge to "TTTFT".
					if(value == "F" || compareString[bloc] == 'F')
					{
						tempString += "F";
					}
					else
					{
						tempString += "T";
					}
				}
				else{
					if(value == "T" || compareString[bloc] == 'T')
					{
						tempString += "T";
					}
					else
					{
						tempString += "F";
					}
				}
				++start;
			}
			SaveVar.Instance.prefLevelsStats[myLevel] = tempString;
		}

		++start; 
			// int.Parse throws if the text after "|" is not an integer.
			int dataArcade = int.Parse(stringSplited[1]);
			Debug.Log("arcade data : " + dataArcade);
		if(dataArcade > SaveVar.Instance.prefHighScore.val){
			SaveVar.Instance.prefHighScore.val = dataArcade;
		}
		// The merged best score is sent to the leaderboard on every sync.
		PluginScript.Instance.submitScore("com.renrivan.game.Plumber2.Leaderboard", SaveVar.Instance.prefHighScore.val);
	}

	public override void register_onchange(System.Action onchange) {
		SaveVar.Instance.prefLevelsStats.addOnChange(onchange);
		SaveVar.Instance.prefHighScore.addOnChange (onchange);
	}
}
