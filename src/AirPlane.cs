/*
 * Flies a plane through three stages run from Update. After SetFlyPath it lerps from where it is
 * to FirePos, then flies straight toward and past DirectPos with no end point, and after
 * SetLaststage it lerps back to OriginPos and destroys itself. Fly calls every stage each frame,
 * each stage returns early unless its flag is set, and the first and last stages share the lerp
 * fields. Nothing moves while Scene.Run is nonzero.
 */
using UnityEngine;

public class AirPlane : MonoBehaviour {

    Vector3 OriginPos;
    Vector3 FirePos;
    Vector3 DirectPos;
    Vector3 attdir;
    public float FlySpeed;
    bool Flynow;
    bool FlyFirstStage, FlySecondStage, FlyLastStage;

    float lerpVOL;
    bool lerpCompute;
    float ComputeVol;
    Vector3 lerpPos;

    public GameObject AttEffectPre;
    public Transform AttEffectPos;
    bool PlaneAtt;

    AudioSource planeAudioSource;
    public AudioClip[] musicClip;

	// Use this for initialization
	void Start () {
        planeAudioSource = this.transform.GetComponent<AudioSource>();
        planeAudioSource.clip = musicClip[0];
        planeAudioSource.Play();
	}
	
	// Update is called once per frame
    bool isrbSet;
	/// <summary>
	/// isrbSet records that audio was disabled for a nonzero Scene.Run, so the source is toggled
	/// once per change rather than every frame.
	/// </summary>
	void Update () {

        if (Scene.Run != 0)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                planeAudioSource.enabled = false;
            }
            return;
        }
        else
        {
            if (isrbSet)
            {
                planeAudioSource.enabled = true;
                isrbSet = false;
            }
        }

        Fly();
	}

    public void SetFlyPath(Vector3 originPos, Vector3 firepos, Vector3 directpos)
    {
        OriginPos = originPos;
        FirePos = firepos;
        DirectPos = directpos;
        Flynow = true;
        FlyFirstStage = true;
    }

    void FirstStage()
    {
        if (!FlyFirstStage)
            return;

        Vector3 dir = FirePos - this.transform.position;
        dir.z = 0;
        dir = dir.normalized;
        this.transform.up = dir;

        if (!lerpCompute)
        {
            // The step is fixed on the stage's first frame. With FlySpeed 10, deltaTime 0.02 and
            // 40 units to go, ComputeVol is 0.005, so the plane arrives after 200 frames whatever
            // later frame times are.
            ComputeVol = FlySpeed * Time.deltaTime / Vector3.Distance(this.transform.position, FirePos);
            lerpCompute = true;
            lerpPos = this.transform.position;
        }

        lerpVOL += ComputeVol;
        // Clamping to exactly 1 lets the equality test below end the stage.
        if (lerpVOL >= 1)
            lerpVOL = 1;
        this.transform.position = Vector3.Lerp(lerpPos, FirePos, lerpVOL);

        if(lerpVOL == 1)
        {
            FlyFirstStage = false;
            FlySecondStage = true;

            // Resetting the lerp state lets LastStage compute a fresh step from wherever the plane
            // is when it starts.
            lerpCompute = false;
            lerpVOL = 0;

            attdir = DirectPos - this.transform.position;
            attdir.z = 0;
            attdir = attdir.normalized;
        }
    }

    void SecondStage()
    {
        if (!FlySecondStage)
            return;
        this.transform.up = attdir;
        this.transform.position += attdir * FlySpeed * Time.deltaTime;

        // PlaneAtt is never cleared, so the attack effect and the switch to the second clip happen
        // once per plane.
        if (!PlaneAtt)
        {
            PlaneAtt = true;
            GameObject eft = Instantiate(AttEffectPre, AttEffectPos.position, this.transform.rotation);
            eft.transform.SetParent(this.transform);
            planeAudioSource.clip = musicClip[1];
            planeAudioSource.Play();
        }
        
    }

    public void SetLaststage()
    {
        FlySecondStage = false;
        FlyLastStage = true;
        planeAudioSource.clip = musicClip[0];
        planeAudioSource.Play();
    }

    void LastStage()
    {
        if (!FlyLastStage)
            return;

        Vector3 dir = OriginPos - this.transform.position;
        dir.z = 0;
        dir = dir.normalized;
        this.transform.up = dir;

        if (!lerpCompute)
        {
            ComputeVol = FlySpeed * Time.deltaTime / Vector3.Distance(this.transform.position, OriginPos);
            lerpCompute = true;
            lerpPos = this.transform.position;
        }

        lerpVOL += ComputeVol;
        if (lerpVOL >= 1)
            lerpVOL = 1;

        this.transform.position = Vector3.Lerp(lerpPos, OriginPos, lerpVOL);

        if (lerpVOL == 1)
        { 
            Destroy(this.gameObject);
        }
        
    }

    void Fly()
    {
        if (!Flynow)
            return;
        FirstStage();
        // When FirstStage finishes it sets FlySecondStage, so SecondStage already runs in that
        // same frame.
        SecondStage();
        LastStage();
    }
}
