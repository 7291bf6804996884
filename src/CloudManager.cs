/*
 * Keeps one persistent instance that merges level progress and the arcade high score with a copy
 * kept in cloud app state. Data arrives as bytes or as a "levels|score" string, where levels is a
 * run of five-character T/F records. dataReceived merges it into SaveVar and calls saveData only
 * when local data holds something the cloud lacked. saveData does nothing until cloud data, or the
 * lack of it, has been seen, so no upload comes before the merge.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour {
	private static CloudManager _instance;
	
	/// <summary>
	/// Set by either dataReceived overload once the cloud state is known; nothing here clears it.
	/// </summary>
	private bool receivedData;
	
	public static CloudManager Instance {
		
		get {
			
			return _instance;
			
		}
		
	}
	
	private void Awake() {
		
		// A second instance, for example from reloading the scene holding this object, destroys
		// itself, so Instance keeps pointing at the first one.
		if (_instance != null && _instance != this) {
			
			Destroy(this);
			
			Destroy(this.gameObject);
			
			return;
			
		}
		
		_instance = this;
		
		DontDestroyOnLoad(this);
		
	}
	
	// Use this for initialization
	void Start () {
				
	}

	public void saveData() {
		SaveVar.DebugLog("save data : receivedData "+receivedData);
		if(!receivedData)
		{
			return;
		}
		string dataToSend = getStringToCloud();
		SaveVar.DebugLog("Data sent : "+dataToSend);
		byte[] dataByte = System.Text.Encoding.UTF8.GetBytes(dataToSend);
		PluginScript.Instance.saveDataForCloud(dataByte);
	}
	
	private string getStringToCloud()
	{

		System.Text.StringBuilder str = new System.Text.StringBuilder();

		// Records go out in three ranges mapped to prefLevelsStats keys. With ChaptersPerMode 5
		// and AdditionalChaptersPerMode 1, indexes 0–199 write keys 1–200, 200–219 write keys
		// 2101–2120, and 220–239 write keys 4201–4220. dataReceived maps positions back with the
		// same formulas, so both must change together.
		for(int i=0; i<(SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode)*20*2;i++)
		{
			
			if(i+1>=1 && i+1<=(SaveVar.ChaptersPerMode*20*2)){

				str.Append(SaveVar.Instance.prefLevelsStats[i+1]);
			}
			else if(i+1>(SaveVar.ChaptersPerMode*20*2) && i+1<=(SaveVar.ChaptersPerMode*20*2)+SaveVar.AdditionalChaptersPerMode*20){

				str.Append(SaveVar.Instance.prefLevelsStats[i-(SaveVar.ChaptersPerMode*20*2)+SaveVar.ChaptersPerMode*20+2001]);
			}
			else if(i+1>(SaveVar.ChaptersPerMode*20*2)+SaveVar.AdditionalChaptersPerMode*20 && i+1<=(SaveVar.ChaptersPerMode+SaveVar.AdditionalChaptersPerMode)*20*2){
				
				str.Append(SaveVar.Instance.prefLevelsStats[i-((SaveVar.ChaptersPerMode*20*2)+SaveVar.AdditionalChaptersPerMode*20)+SaveVar.ChaptersPerMode*20*2+4001]);
			}
		}

		str.Append("|");

		str.Append(SaveVar.Instance.prefHighScore.val);


		return str.ToString();
	}
	
	public void onCloudChange(string keyvalue) {
		SaveVar.DebugLog("On cloud Change : "+keyvalue);
		dataReceived(keyvalue);
	}
	
	private void onCloudFinish() {
		SaveVar.DebugLog("On cloud Finish");
	}


	public void dataReceived(byte[] data)
	{
		SaveVar.DebugLog("data recieved byte");

		// A null payload means no cloud save exists, so local progress is uploaded unchanged.
		if(data == null)
		{
			SaveVar.DebugLog("data null byte");
			receivedData = true;
			saveData();
			return;
		}
		SaveVar.DebugLog("data byte : "+data);
		dataReceived(System.Text.Encoding.UTF8.GetString(data));
	}


	public void dataReceived(string data)
	{
		SaveVar.DebugLog("Data received string");

		bool dataChanged = false;

		// An empty payload, as the cloud reset writes, or one without "|" is no cloud save yet either.
		if(string.IsNullOrEmpty(data) || data.IndexOf('|') < 0)
		{
			SaveVar.DebugLog("Data null string");
			receivedData = true;
			saveData();
			return;
		}
		SaveVar.DebugLog("Data string : "+data);
		string[] tStates = data.Split("|".ToCharArray());

//		arcade
		SaveVar.DebugLog("récupération arcade data");
		// Expects "levels|score".
		var cloudArcadeData = int.Parse(tStates[1]);
		SaveVar.DebugLog("arcade data : "+cloudArcadeData);

		// The higher score wins. A lower cloud score marks the data as changed so the local score
		// gets uploaded, and the merged score is submitted either way.
		if(cloudArcadeData>SaveVar.Instance.prefHighScore.val){
			SaveVar.Instance.prefHighScore.val = cloudArcadeData;
		} else if(cloudArcadeData<SaveVar.Instance.prefHighScore.val){
			dataChanged = true;
		}
		SaveVar.DebugLog ("comparaison local/cloud : "+SaveVar.Instance.prefHighScore.val+"/"+cloudArcadeData);

		PluginScript.Instance.submitScore("com.renrivan.game.Plumber2.Leaderboard", SaveVar.Instance.prefHighScore.val);



//		chapitre
		string cloudData = tStates[0];

		SaveVar.DebugLog("boucle dans lvl : "+cloudData.Length);
		// i is a character offset, so record number i/5+1 falls into the same three key ranges
		// getStringToCloud writes.
		for(int i=0;i<cloudData.Length;i+=5)
		{
//			si le level est supérieur à la sauvegarde et que le additional est n'est pas activé
			// Records past the current layout have no local level and are skipped too.
			if(i/5+1>2*(SaveVar.ChaptersPerMode*20) && SaveVar.AdditionalChaptersPerMode==0 || i/5+1>2*((SaveVar.ChaptersPerMode+SaveVar.AdditionalChaptersPerMode)*20)){
				continue;
			}

			string buttonCloud = cloudData.Substring(i,5);

			string buttonLocal = string.Empty;

			int level = 0;

			if(i/5+1>0 && i/5+1<=2*(SaveVar.ChaptersPerMode*20)){
				level = i/5+1;
				buttonLocal = SaveVar.Instance.prefLevelsStats[level];
			} else if(i/5+1 >2*(SaveVar.ChaptersPerMode*20) && i/5+1 <=2*(SaveVar.ChaptersPerMode*20)+SaveVar.AdditionalChaptersPerMode*20){
				level = i/5-2*(SaveVar.ChaptersPerMode*20)+SaveVar.ChaptersPerMode*20+2001;
				buttonLocal = SaveVar.Instance.prefLevelsStats[level];
			} else if(i/5+1 >2*(SaveVar.ChaptersPerMode*20)+SaveVar.AdditionalChaptersPerMode*20 && i/5+1 <=2*((SaveVar.ChaptersPerMode+ SaveVar.AdditionalChaptersPerMode)*20)){
				level = i/5-(2*(SaveVar.ChaptersPerMode*20)+SaveVar.AdditionalChaptersPerMode*20)+2*SaveVar.ChaptersPerMode*20+4001;
				buttonLocal = SaveVar.Instance.prefLevelsStats[level];
			}

			string buttonMax = string.Empty;

			// The first character merges with F winning and the other four with T winning, and
			// changed is set whenever local holds what the cloud lacks. For example, cloud "TTFFF"
			// with local "FTTFF" gives "FTTFF" and marks the data changed.
			if(buttonCloud[0]=='F' || buttonLocal[0]=='F'){

				buttonMax+="F";

				if(buttonCloud[0]=='T'){
					dataChanged=true;
				}

			} else {
				buttonMax+="T";
			}

			if(buttonCloud[1]=='T' || buttonLocal[1]=='T'){

				buttonMax+="T";

				if(buttonCloud[1]=='F'){
					dataChanged=true;
				}

			} else {
				buttonMax+="F";
			}

			if(buttonCloud[2]=='T' || buttonLocal[2]=='T'){

				buttonMax+="T";

				if(buttonCloud[2]=='F'){
					dataChanged=true;
				}

			} else {

				buttonMax+="F";
			}

			if(buttonCloud[3]=='T' || buttonLocal[3]=='T'){

				buttonMax+="T";

				if(buttonCloud[3]=='F'){
					dataChanged=true;
				}

			} else {

				buttonMax+="F";
			}

			if(buttonCloud[4]=='T' || buttonLocal[4]=='T'){

				buttonMax+="T";

				if(buttonCloud[4]=='F'){
					dataChanged=true;
				}

			} else {

				buttonMax+="F";
			}

			SaveVar.Instance.prefLevelsStats[level] = buttonMax;
		}

		SaveVar.DebugLog("set des variables tuto");
		// On first launch, each prefTuto flag still "T" is cleared when matching progress exists.
		// The first two flags clear from levels 1 and 2, the third from key ChaptersPerMode*20+1,
		// and the fourth from a nonzero high score. A level counts as progress when any of its
		// record's last four characters is not F.
		if(SaveVar.Instance.prefFirstLaunch.val){
			if(SaveVar.Instance.prefTuto.val.Substring(0,1) =="T" && SaveVar.Instance.prefLevelsStats[1].Substring(1,4)!="FFFF"){
				SaveVar.Instance.prefTuto.val = "F"+SaveVar.Instance.prefTuto.val.Substring(1,3);
			}
			if(SaveVar.Instance.prefTuto.val.Substring(1,1) =="T" && SaveVar.Instance.prefLevelsStats[2].Substring(1,4)!="FFFF"){
				SaveVar.Instance.prefTuto.val = SaveVar.Instance.prefTuto.val.Substring(0,1)+"F"+SaveVar.Instance.prefTuto.val.Substring(2,2);
			}
			if(SaveVar.Instance.prefTuto.val.Substring(2,1) =="T" && SaveVar.Instance.prefLevelsStats[SaveVar.ChaptersPerMode*20+1].Substring(1,4)!="FFFF"){
				SaveVar.Instance.prefTuto.val = SaveVar.Instance.prefTuto.val.Substring(0,2)+"F"+SaveVar.Instance.prefTuto.val.Substring(3,1);
			}
			if(SaveVar.Instance.prefTuto.val.Substring(3,1) =="T" && SaveVar.Instance.prefHighScore.val != 0){
				SaveVar.Instance.prefTuto.val = SaveVar.Instance.prefTuto.val.Substring(0,3)+"F";
			}
		}

		receivedData=true;
		SaveVar.DebugLog("end data received string : receivedData "+receivedData);

		// An upload happens only when the merge took local progress the cloud lacked; otherwise
		// nothing is sent.
		if(dataChanged){
			SaveVar.DebugLog("data changed");
			saveData();
		}
	}
}
