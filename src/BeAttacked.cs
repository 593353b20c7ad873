/*
 * Runs an under-attack alarm. My_BeAttacked shows the Alarm object and turns sound on, then
 * FixedUpdate blinks it on short timers and holds a quiet period before another trigger is
 * accepted. The sequence is skipped while paused.
 */
using UnityEngine;

public class BeAttacked : MonoBehaviour {

    bool beattacked = false;
    float attatime = 0;
    int flicker = 5;
    float shorttime = 0.3f;
    float longtime = 3.5f;

    public AudioSource myaudio;

    public GameObject Alarm;

	// Use this for initialization
	void Start () {

	}

    public void My_BeAttacked()
    {
        // Triggers that arrive during a running sequence, including its quiet period, are ignored.
        if (beattacked)
        { return; }

        beattacked = true;
        flicker = 5;
        attatime = Time.time + shorttime;

        Alarm.SetActive(true);

        myaudio.enabled = true;
    }

    public void PauseAlarm() { myaudio.enabled = false; }

    public void Renew(float time) {
        if (beattacked)
        {
            // Pushes the current deadline later; sound comes back only while blinks remain.
            attatime += time;
            if(flicker > 0) { myaudio.enabled = true; }

        }
    }

    public void SetMusic(float vol) {
        myaudio.volume = vol;
    }

    // Update is called once per frame
    void Update () {
        
    }

    void FixedUpdate() {
        if (Scene.Run == PauseType.BePause)
        { return; }
        if (!beattacked)
        { return; }
        
        if (flicker > 0)
        {
            if (Time.time > attatime)
            {
                flicker--;
                // flicker runs 4, 3, 2, 1, 0 at 0.3 s steps, and odd values show the alarm, so it
                // goes hidden, shown, hidden, shown, hidden.
                Alarm.SetActive((flicker & 1) == 1);
                if (flicker == 0)
                {
                    attatime = Time.time + longtime;
                    myaudio.enabled = false;
                }
                else
                {
                    attatime = Time.time + shorttime;
                }
            }
        }
        else if (Time.time > attatime)
        {
            beattacked = false;
        }

    }
}
