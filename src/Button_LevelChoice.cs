/*
 * Shows one level button from that level's saved status string. ChangeChapter reads
 * prefLevelsStats[level], unlocks the entry where its rules allow and writes it back. It then
 * splits the string into a lock flag and four achievement flags and passes them to Init. Init
 * picks the icon by how many flags are set, shows the matching checker marks and the lock sprite,
 * and replays the scale tween through show.
 */
using UnityEngine;

public class Button_LevelChoice : MonoBehaviour
{
	public UISprite sprite;

	public UISprite[] checkers;

	private static string spriteName = "SPR_ui_level_icon_";

	public int levelName;

	public int level;

	public bool isHardMode;

	public UILabel label_level;

	public bool isLocked;

	public UISprite lockSprite;

	public void show(){
		TweenScale ts = GetComponent<TweenScale> ();
		// The float delay of 0 to 0.5 seconds staggers the tweens of the level buttons.
		ts.delay = Random.Range (0, 0.5f);
		ts.ResetToBeginning ();
		ts.PlayForward ();
	}

	public void hide() {

	}

	/// <summary>
	/// With flags (false, true, true, false), value is 2 and the icon becomes SPR_ui_level_icon_02;
	/// with all four set it becomes _04.
	/// </summary>
	public void Init(bool zero, bool one, bool two, bool three)
	{
		int value = 0;

		if(zero){++value;}
		if(one){++value;}
		if(two){++value;}
		if(three){++value;}
		
		sprite.spriteName = spriteName + "0" + value;

		// checkers needs at least five entries: four per-flag marks, plus a fifth mark shown alone
		// when every flag is set.
		if (value < 4) {
			checkers[0].gameObject.SetActive(zero);
			checkers[1].gameObject.SetActive(one);
			checkers[2].gameObject.SetActive(two);
			checkers[3].gameObject.SetActive(three);
			checkers[4].gameObject.SetActive(false  );
		}
		else {
			checkers[0].gameObject.SetActive(false);
			checkers[1].gameObject.SetActive(false);
			checkers[2].gameObject.SetActive(false);
			checkers[3].gameObject.SetActive(false);
			checkers[4].gameObject.SetActive(true  );
		}

		lockSprite.gameObject.SetActive(isLocked);

		show ();
	}

	public void ChangeChapter()
	{
		// Each status string needs at least five characters: index 0 is T for locked or F for
		// unlocked, and indexes 1 to 4 are the four flags. Level 1 and level ChaptersPerMode*20+1
		// are unlocked unconditionally, and writing F plus the old flags leaves the flags
		// unchanged.
		if(level == 1 && SaveVar.Instance.prefLevelsStats[level].ToString().Substring(0, 1) == "T"){
			string substrState = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 4);
			SaveVar.Instance.prefLevelsStats[level] = "F" + substrState;
		}
		
		if(level == (SaveVar.ChaptersPerMode * 20 + 1) && SaveVar.Instance.prefLevelsStats[level].ToString().Substring(0, 1) == "T"){
			string substrState = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 4);
			SaveVar.Instance.prefLevelsStats[level] = "F" + substrState;
		}

		
		// A level that is still locked opens when the level it depends on has any of its four
		// flags set. That is normally index level-1. For levelName ChaptersPerMode*20+1 it is
		// index ChaptersPerMode*20 in N difficulty, or twice that in H. For example, a previous
		// status of FFTFF unlocks this level, while FFFFF leaves it locked.
		if(SaveVar.Instance.prefLevelsStats[level].ToString().Substring(0, 1) == "T"){
			if(levelName > 0 && levelName != (SaveVar.ChaptersPerMode * 20 + 1)){
				if( SaveVar.Instance.prefLevelsStats[level-1].ToString().Substring(1, 1) == "T" ||
			       	SaveVar.Instance.prefLevelsStats[level-1].ToString().Substring(2, 1) == "T" ||
			       	SaveVar.Instance.prefLevelsStats[level-1].ToString().Substring(3, 1) == "T" ||
			       	SaveVar.Instance.prefLevelsStats[level-1].ToString().Substring(4, 1) == "T"){
					string substrState = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 4);
					SaveVar.Instance.prefLevelsStats[level] = "F" + substrState;
				}
			}else if(levelName == (SaveVar.ChaptersPerMode * 20 + 1) && LevelsMenu.Instance.difficulty == "N"){
				int lvlN120 = SaveVar.ChaptersPerMode * 20;
				if( SaveVar.Instance.prefLevelsStats[lvlN120].ToString().Substring(1, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlN120].ToString().Substring(2, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlN120].ToString().Substring(3, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlN120].ToString().Substring(4, 1) == "T"){
					string substrState = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 4);
					SaveVar.Instance.prefLevelsStats[level] = "F" + substrState;
				}
			}else if(levelName == (SaveVar.ChaptersPerMode * 20 + 1) && LevelsMenu.Instance.difficulty == "H"){
				int lvlH120 = SaveVar.ChaptersPerMode * 20 * 2;
				if( SaveVar.Instance.prefLevelsStats[lvlH120].ToString().Substring(1, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlH120].ToString().Substring(2, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlH120].ToString().Substring(3, 1) == "T" ||
					SaveVar.Instance.prefLevelsStats[lvlH120].ToString().Substring(4, 1) == "T"){
					string substrState = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 4);
					SaveVar.Instance.prefLevelsStats[level] = "F" + substrState;
				}
			}
		}

		string stateStr   = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(0, 1);

		string heroStr    = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(1, 1);
		bool heroBool     = false;
		if(heroStr == "T"){heroBool     = true;}

		string eliteStr   = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(2, 1);
		bool eliteBool    = false;
		if(eliteStr == "T"){eliteBool   = true;}

		string ultimateStr= SaveVar.Instance.prefLevelsStats[level].ToString().Substring(3, 1);
		bool ultimateBool = false;
		if(ultimateStr == "T"){ultimateBool = true;}

		string perfectStr = SaveVar.Instance.prefLevelsStats[level].ToString().Substring(4, 1);
		bool perfectBool  = false;
		if(perfectStr == "T"){perfectBool  = true;}

	    // A first character other than T or F leaves isLocked and the color unchanged. Example:
	    // TFTFF gives a gray locked button with only eliteBool set, so the icon is _01.
	    if(stateStr == "T"){isLocked = true;sprite.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);}
		else if(stateStr == "F"){isLocked = false;sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);}

		Init (heroBool, eliteBool, ultimateBool, perfectBool);
	}

}
