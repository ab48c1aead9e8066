using UnityEngine;
using System;

[Serializable]
public class Fan : MonoBehaviour
{
    public float rotSpeed;
    // Use this for initialization
    public virtual void Start() {

    }

    // Update is called once per frame
    public virtual void Update()
    {
        // rotSpeed is in degrees per second about the local up axis.
        transform.Rotate(Vector3.up * rotSpeed * Time.deltaTime);
    }
}
