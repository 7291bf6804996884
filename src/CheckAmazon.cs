using UnityEngine;

public class CheckAmazon : MonoBehaviour {

	/// <summary>
	/// Lazy singleton; later copies destroy themselves so the first instance survives scene loads.
	/// </summary>
	static CheckAmazon _I = null;

	public static CheckAmazon I
	{
		get{
			if(_I == null){
				_I = FindObjectOfType<CheckAmazon>();
			}
			return _I;
		}
	}

	void Awake()
	{
		if(_I != null && _I != this){
			Destroy(this);
			Destroy(gameObject);
			return;
		}

		_I = this;
		DontDestroyOnLoad(this);
	}

	public bool IsAmazon()
	{
		return AndroidPlugin.Core.IsAmazon ();
	}
}
