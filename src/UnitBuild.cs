/*
 * Stands in for a unit under construction: Update counts buildTime down once per unpaused frame,
 * then spawns unitPre in its place and removes itself. SetDestroy reports the loss to SceneControl
 * as a Build, leaves destroyPre debris and removes the object. While paused, animation and sound
 * are frozen, and a destruction given to SetDestroyInPause is carried out on the first frame after
 * the pause.
 */
using UnityEngine;

public class UnitBuild : MonoBehaviour {

    public GameObject unitPre;
    public int buildTime = 3;
    public GameObject destroyPre;
    public int Money = 0;
    public int Camp = 1;
    public int tag;

    SceneControl scenecontrol;

    public void SetDestroy(bool hlzy = false, bool player = false) {
        if (scenecontrol == null)
        {
            scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
        }
        scenecontrol.Death(Camp, Money, hlzy, player, UnitType.Unit_Type.Build);
        Instantiate(destroyPre, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start () {
        scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
        animator = GetComponent<Animator>();
        ASplay = GetComponent<AudioSource>();
    }

    bool sethpinpause = false;
    bool _hlzy = false;
    bool _player = false;
    AudioSource ASplay;

    public void SetDestroyInPause(bool hlzy = false, bool player = false)
    {
        sethpinpause = true;
        _hlzy = hlzy;
        _player = player;
    }

    bool isrbSet = false;
    Animator animator;

    // Update is called once per frame
    void Update () {
        if (Scene.Run == PauseType.BePause)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                animator.enabled = false;
                ASplay.enabled = false;
            }
            return;
        }
        if (isrbSet)
        {
            animator.enabled = true;
            ASplay.enabled = true;
            if (sethpinpause)
            {
                // Returns straight after, since the object is being destroyed.
                SetDestroy(_hlzy, _player);
                _hlzy = false;
                _player = false;
                return;
            }
            isrbSet = false;
        }

        // Counted in frames, not seconds: buildTime 3 spawns the unit on the third unpaused
        // Update.
        buildTime--;

        if(buildTime <= 0)
        {
            Instantiate(unitPre, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
