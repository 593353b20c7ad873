/*
 * Moves the object's local y from Up toward Down by Speed each fixed step, then waits StayTime
 * seconds and loads the "Start" scene.
 */
using UnityEngine;

public class AllVector : MonoBehaviour {

    public float Up=0.0f;
    public float Speed = 2.0f;
    public float Down = 470.0f;
    public float StayTime = 5.0f;
	// Use this for initialization
	void Start () {
        transform.localPosition = new Vector3(0, Up, 0);
	}
	
	// Update is called once per frame
	void Update () {
        
	}
    void FixedUpdate()
    {
        if (transform.localPosition.y < Down)
        {
            if (transform.localPosition.y + Speed < Down)
            {
                transform.localPosition = new Vector3(0, transform.localPosition.y + Speed, 0);
            }
            else
            {
                transform.localPosition = new Vector3(0, Down, 0);
                // Turns StayTime into an absolute deadline. This runs once, because afterwards y
                // equals Down and the else branch takes over.
                StayTime += Time.time;
            }
        }
        else
        { 
            if (Time.time > StayTime)
            {
                Application.LoadLevel("Start");
            }
            
        }

    }
}
