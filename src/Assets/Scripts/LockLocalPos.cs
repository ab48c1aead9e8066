using UnityEngine;

[System.Serializable]
public class LockLocalPos : MonoBehaviour
{
    public UnityEngine.Vector3 startPos;
    public float maxTorque;
    private object startPos2;
    public bool lockWorldPos;
    public virtual void Start()
    {
        this.startPos = this.transform.localPosition;
        this.startPos2 = this.transform.position;
        this.GetComponent<Rigidbody>().maxAngularVelocity = this.maxTorque;
    }

    public virtual void Update()
    {
        if (this.lockWorldPos)
        {
            this.transform.position = (UnityEngine.Vector3)this.startPos2;
        }
        else
        {
            this.transform.localPosition = this.startPos;
        }
    }

    public virtual void Main()
    {
    }
}
