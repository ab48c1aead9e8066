/*
 * Moves a camera through random shots around a list of anchor points. NewPos picks an anchor and
 * places the camera within ±xMax and ±zMax of it and up to yMax above. It sets a random yaw and a
 * pitch from -15 to 14 degrees, then starts Move. Move drifts the camera along a random direction
 * for 6 to 8 seconds and calls NewPos again, so the cycle repeats. The camera is switched on 0.25
 * s after the first placement.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RandomCam : MonoBehaviour
{
    public Transform ground;
    public float xMax;
    public float yMax;
    public float zMax;
    public Transform lookTarget;
    public UnityEngine.Vector3 direction;
    public GameObject fader;
    public Transform[] posList;
    public virtual IEnumerator Start()
    {
        this.NewPos();
        yield return new WaitForSeconds(0.25F);
        this.GetComponent<Camera>().enabled = true;
    }

    public virtual void NewPos()
    {
        UnityEngine.Vector3 camPos = this.posList[UnityEngine.Random.Range(0, this.posList.Length)].position;
        float x = UnityEngine.Random.Range(camPos.x - this.xMax, camPos.x + this.xMax);
        float y = UnityEngine.Random.Range(camPos.y, camPos.y + this.yMax);
        float z = UnityEngine.Random.Range(camPos.z - this.zMax, camPos.z + this.zMax);
        this.transform.position = new UnityEngine.Vector3(x, y, z);
        UnityEngine.Vector3 randDir = new UnityEngine.Vector3(UnityEngine.Random.Range(-1.0F, 1.0F), UnityEngine.Random.Range(-1.0F, 1.0F), UnityEngine.Random.Range(-1.0F, 1.0F));
        int cameraTilt = UnityEngine.Random.Range(0, 360);
        UnityEngine.Vector3 tiltAngles = this.transform.localEulerAngles;
        tiltAngles.y = cameraTilt;
        this.transform.localEulerAngles = tiltAngles;
        int cameraPush = UnityEngine.Random.Range(-15, 15);
        UnityEngine.Vector3 pushAngles = this.transform.localEulerAngles;
        pushAngles.x = cameraPush;
        this.transform.localEulerAngles = pushAngles;
        this.StartCoroutine(Move(randDir, UnityEngine.Random.Range(6.0F, 8.0F)));
    }

    public virtual IEnumerator Move(UnityEngine.Vector3 dir, float time)
    {
        float timer = 0;
        for (bool fadeStarted = false; timer < time;)
        {
            // Speed is 0.025 units per second times the direction's length, which is at most about
            // 1.73. For example, a unit-length direction moves about 0.18 units over 7 s.
            this.transform.Translate(dir * 0.025F * Time.deltaTime);
            timer += Time.deltaTime;
            if (timer >= time - 1.0F && !fadeStarted)
                fadeStarted = true;
            yield return null;
        }

        this.NewPos();
    }

    public virtual void Main()
    {
    }
}
