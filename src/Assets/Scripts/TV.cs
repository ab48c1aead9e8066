using UnityEngine;
using System;

[Serializable]
public class TV : MonoBehaviour
{
    public MovieTexture movTexture;
    // Use this for initialization
    public virtual void Start()
    {
        // The movie goes on material slot 1, so the renderer needs at least two materials.
        GetComponent<Renderer>().materials[1].mainTexture = movTexture;
        movTexture.Play();
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }
}
