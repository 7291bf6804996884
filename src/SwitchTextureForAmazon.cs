/*
 * On Awake, swaps in amazonTexture when CheckAmazon.I.IsAmazon() returns true.
 */
using UnityEngine;

public class SwitchTextureForAmazon : MonoBehaviour {

    public UITexture texture;
    public Texture amazonTexture;

    void Awake()
    {
        if (CheckAmazon.I.IsAmazon())
        {
            texture.mainTexture = amazonTexture;
        }
    }
}
