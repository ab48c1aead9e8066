/*
 * Pins the object's local z to a fixed value.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalConstraints : MonoBehaviour
{
    public bool lockX;
    public bool lockY;
    public bool lockZ;
    Rigidbody rb;
	// Use this for initialization
	public virtual void Start () {

        rb = GetComponent<Rigidbody>();
	}

    public virtual void LateUpdate()
    {
        // Runs in LateUpdate, after Update-phase movement, and overwrites only z.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2.901361f);
    }
}
