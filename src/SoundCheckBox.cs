/*
 * Flips a boolean player preference on click and shows one of two sprites to match it, following
 * the preference's change event through a handler stored for removal on destroy.
 */
using UnityEngine;

[System.Serializable]
public class FieldPlayerPrefBool : ScriptField<PlayerPreferenceBool>
{
}

public class SoundCheckBox : MonoBehaviour
{
    public FieldPlayerPrefBool pb;

    //Sprites for PlayerPref bool
    public UISprite sprite1;

    public UISprite sprite2;

    System.Action<bool> onchange;

    // Use this for initialization
    private void Start()
    {
        sprite1.enabled = pb.f.val;
        sprite2.enabled = !pb.f.val;
        pb.f.onchange += onchange = isOn =>
        {
            sprite1.enabled = isOn;
            sprite2.enabled = !isOn;
        };
    }

    private void OnDestroy()
    {
        pb.f.onchange -= onchange;
    }

    private void OnClick()
    {
        pb.f.val = !pb.f.val;
    }
}
