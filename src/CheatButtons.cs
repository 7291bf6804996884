/*
 * Debug buttons that write request flags into static fields on SaveVar and then call
 * SaveVar.Instance.Cheat. The type field selects the request. Every type except ResetAll also
 * records the current LevelsMenu chapter in chapterNeedCheat.
 */
using UnityEngine;

public class CheatButtons : MonoBehaviour {

	public enum  EnumButtonType{CheatMode, ResetLvlN120, ResetLvlH120, ResetLvlN, ResetLvlH, CompleteLvlN, CompleteLvlH, ResetAll};
	public EnumButtonType type;
	public UISprite checker;
	
	void Awake()
	{
		// A button of type CheatMode destroys its parent object, and this object with it, as soon
		// as it wakes.
		if(type == EnumButtonType.CheatMode)
		{
			Destroy(transform.parent.gameObject);
			return;
		}
	}
	
	void Start()
	{
		if(checker != null){
			checker.gameObject.SetActive(SaveVar.cheatMode);
		}
	}
	
	public void OnClick()
	{
		switch(type)
		{
		case EnumButtonType.CheatMode:
			SaveVar.cheatMode = !SaveVar.cheatMode;
			checker.gameObject.SetActive(SaveVar.cheatMode);
			break;
		case EnumButtonType.ResetLvlN120:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.resetLvlN120 = true;
			break;
		case EnumButtonType.ResetLvlH120:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.resetLvlH120 = true;
			break;
		case EnumButtonType.ResetLvlN:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.resetLvlN = true;
			break;
		case EnumButtonType.ResetLvlH:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.resetLvlH = true;
			break;
		case EnumButtonType.CompleteLvlN:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.completeLvlN = true;
			break;
		case EnumButtonType.CompleteLvlH:
			SaveVar.chapterNeedCheat = LevelsMenu.Instance.chapter;
			SaveVar.completeLvlH = true;
			break;
		case EnumButtonType.ResetAll:
			// ResetAll leaves chapterNeedCheat at whatever value it already held.
			SaveVar.resetAll = true;
			break;
		default:
			break;
		}
		// Cheat runs after the switch, so it sees the flag this click has just set.
		SaveVar.Instance.Cheat();
	}
}
