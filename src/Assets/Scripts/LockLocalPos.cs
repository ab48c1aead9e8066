/*
 * Pins the object every frame to its starting position, in local or world space depending on
 * lockWorldPos. Its Rigidbody may still spin, capped at maxTorque as maximum angular velocity.
 */
using UnityEngine;

[System.Serializable]
public class LockLocalPos : MonoBehaviour
{
    public UnityEngine.Vector3 startPos;
    public float maxTorque;
    private UnityEngine.Vector3 startWorldPos;
    public bool lockWorldPos;
    public virtual void Start()
    {
        this.startPos = this.transform.localPosition;
        this.startWorldPos = this.transform.position;
        this.GetComponent<Rigidbody>().maxAngularVelocity = this.maxTorque;
    }

    public virtual void Update()
    {
        if (this.lockWorldPos)
        {
            this.transform.position = this.startWorldPos;
        }
        else
        {
            // Local position follows the parent, so the object still moves with it.
            this.transform.localPosition = this.startPos;
        }
    }

    public virtual void Main()
    {
    }
}
