/*
 * Sets the text of the UILabel on the same GameObject once, in Awake, to a fixed phrase chosen by
 * Application.systemLanguage. Any language without its own case falls back to the English phrase.
 */
using UnityEngine;

public class MoreGamesFromLabel : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		// Read only once, so a language change while this object lives leaves the label unchanged.
		SystemLanguage sysLang = Application.systemLanguage;
		// Each case fetches the UILabel itself; the GameObject must carry one, since GetComponent
		// returns null otherwise and setting text on it throws.
		switch(sysLang)
		{
		case SystemLanguage.English:
			this.GetComponent<UILabel>().text = "More Games from";
			break;
		case SystemLanguage.French:
			this.GetComponent<UILabel>().text = "Plus de jeux de";
			break;
		case SystemLanguage.Spanish:
			this.GetComponent<UILabel>().text = "Mas juegos de";
			break;
		case SystemLanguage.Japanese:
			this.GetComponent<UILabel>().text = "他のゲーム";
			break;
		case SystemLanguage.Chinese:
			this.GetComponent<UILabel>().text = "更多游戏";
			break;
		case SystemLanguage.Korean:
			this.GetComponent<UILabel>().text = "더 많은 게임";
			break;
		case SystemLanguage.Portuguese:
			this.GetComponent<UILabel>().text = "Mais Jogos de";
			break;
		case SystemLanguage.Lithuanian:
			this.GetComponent<UILabel>().text = "Daugiau žaidimų iš";
			break;
		case SystemLanguage.Italian:
			this.GetComponent<UILabel>().text = "Altri Giochi da";
			break;
		case SystemLanguage.Czech:
			this.GetComponent<UILabel>().text = "Další hry z";
			break;
		case SystemLanguage.German:
			this.GetComponent<UILabel>().text = "Mehr Spiele aus";
			break;
		case SystemLanguage.Polish:
			this.GetComponent<UILabel>().text = "Więcej gier z";
			break;
		case SystemLanguage.Norwegian:
			this.GetComponent<UILabel>().text = "Flere spill fra";
			break;
		case SystemLanguage.Russian:
			this.GetComponent<UILabel>().text = "Больше игр из";
			break;
		case SystemLanguage.SerboCroatian:
			this.GetComponent<UILabel>().text = "Више од игре";
			break;
		case SystemLanguage.Danish:
			this.GetComponent<UILabel>().text = "Flere spil fra";
			break;
		case SystemLanguage.Romanian:
			this.GetComponent<UILabel>().text = "Mai multe jocuri de la";
			break;
		case SystemLanguage.Swedish:
			this.GetComponent<UILabel>().text = "Fler spel från";
			break;
		case SystemLanguage.Turkish:
			this.GetComponent<UILabel>().text = "Den fazla oyun";
			break;
		case SystemLanguage.Finnish:
			this.GetComponent<UILabel>().text = "Lisää pelejä";
			break;
		case SystemLanguage.Indonesian:
			this.GetComponent<UILabel>().text = "Lebih dari games";
			break;
		case SystemLanguage.Greek:
			this.GetComponent<UILabel>().text = "Περισσότερα παιχνίδια από";
			break;
		case SystemLanguage.Thai:
			this.GetComponent<UILabel>().text = "เกมอื่น ๆ";
			break;
		// Covers every SystemLanguage value not listed above with the same text as the English
		// case.
		default:
			this.GetComponent<UILabel>().text = "More Games from";
			break;
		}
	}
}
