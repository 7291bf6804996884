/*
 * Gives this object's renderer, or its particle system's renderer, its own copy of the shared
 * material with the chosen render queue, and destroys that copy on destroy.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

    Material mMat;
    public int renderQueue = 3000;

    void Start()
    {
        Renderer r = GetComponent<Renderer>();
        if (r == null)
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null)
            {
                r = ps.GetComponent<Renderer>();
            }
        }
        if (r != null)
        {
            mMat = new Material(r.sharedMaterial);
            mMat.renderQueue = renderQueue;
            r.material = mMat;
        }
    }

    void OnDestroy()
    {
        if (mMat != null)
        {
            Destroy(mMat);
        }
    }
}
