/*
 * Detaches from its parent at start. On each physics step it then pushes its Rigidbody toward the
 * parent's position with a force of 50 times the offset.
 */
using UnityEngine;

[System.Serializable]
public class RbPusher : MonoBehaviour
{
    private Transform target;
    private Rigidbody rb;
    public virtual void Start()
    {
        this.target = this.transform.parent;
        this.rb = this.GetComponent<Rigidbody>();
        this.transform.parent = null;
    }

    public virtual void FixedUpdate()
    {
        UnityEngine.Vector3 diff = this.target.position - this.transform.position;
        this.rb.AddForce(diff * 50);
    }

    public virtual void Main()
    {
    }
}
