/*
 * Sends this object's pose through Photon from the owner, and on other clients eases toward each
 * received pose. On each receive it saves the current pose as the start, the received pose as the
 * end, and the gap since the last receive as syncDelay. Update then lerps by syncTime / syncDelay,
 * so each move lasts about one send interval.
 */
using UnityEngine;

[System.Serializable]
public class NetworkMovement : MonoBehaviour
{
    private PhotonView netView;
    private float lastSynchronizationTime;
    private float syncDelay;
    private float syncTime;
    private UnityEngine.Vector3 syncStartPosition = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 syncEndPosition = UnityEngine.Vector3.zero;
    private UnityEngine.Quaternion syncStartRotation = UnityEngine.Quaternion.identity;
    private UnityEngine.Quaternion syncEndRotation = UnityEngine.Quaternion.identity;
    public virtual void Start()
    {
        this.netView = this.GetComponent<PhotonView>();
    }

    public virtual void Update()
    {
        if (!this.netView.isMine)
        {
            this.SyncedMovement();
        }
    }

    public virtual void SyncedMovement()
    {
        this.syncTime += Time.deltaTime;
        this.transform.position = UnityEngine.Vector3.Lerp(this.syncStartPosition, this.syncEndPosition, syncTime / this.syncDelay);
        this.transform.rotation = UnityEngine.Quaternion.Lerp(this.syncStartRotation, this.syncEndRotation, this.syncTime / this.syncDelay);
    }

    public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        UnityEngine.Vector3 syncPosition = UnityEngine.Vector3.zero;
        UnityEngine.Quaternion syncRotation = UnityEngine.Quaternion.identity;
        if (stream.isWriting)
        {
            syncPosition = this.transform.position;
            syncRotation = this.transform.rotation;
            // Writes position and then rotation, and the reader takes them back in that order.
            stream.Serialize(ref syncPosition);
            stream.Serialize(ref syncRotation);
        }
        else
        {
            this.syncEndPosition = (UnityEngine.Vector3)stream.ReceiveNext();
            this.syncEndRotation = (UnityEngine.Quaternion)stream.ReceiveNext();
            this.syncTime = 0;
            // For example, packets at 1.0 s and 1.1 s give a syncDelay of 0.1, so 0.05 s later the
            // object is halfway there. Lerp clamps at 1, so the object holds the end pose until
            // the next packet.
            this.syncDelay = Time.time - this.lastSynchronizationTime;
            this.lastSynchronizationTime = Time.time;
            this.syncStartPosition = this.transform.position;
            this.syncStartRotation = this.transform.rotation;
        }
    }

    public virtual void Main()
    {
    }
}
