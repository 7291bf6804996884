using UnityEngine;

/// <summary>
/// Serializable holder of a reference set in the inspector; subclassed per type (FieldPlayerPrefBool).
/// </summary>
[System.Serializable]
public class ScriptField<T> where T : Object
{
	public T f;
}
