/*
 * Applies an item's effect every physics step to each collider that stays in its trigger within
 * DIS of its centre, and removes itself after CETime unpaused frames. Buff types raise a unit's
 * speed, attack or HP, while FireSupport and Strafe damage units and destroy buildings. The
 * Animator and the optional AudioSource are frozen while Scene.Run is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemIntensify : MonoBehaviour {
    public PropsType.ItemType thisType;
    public int Val;
    public int CETime = 20;
    public float DIS = 20;
    public bool player;
    AudioSource ASplay;
    
    bool isrbSet;
	// Use this for initialization
	void Start () {
        _anim = GetComponent<Animator>();
        if (_anim == null)
            _anim = GetComponentInChildren<Animator>();
        ASplay = GetComponent<AudioSource>();
	}

    double anitime;

    Animator _anim;
    // Update is called once per frame
    void Update () {
        if (Scene.Run != 0)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                _anim.enabled = false;
                if(ASplay)
                    ASplay.enabled = false;
            }
            return;
        }
        else
        {
            if (isrbSet)
            {
                _anim.enabled = true;
                if(ASplay)
                    ASplay.enabled = true;
                isrbSet = false;
            }
        }
        // CETime counts frames, so the default 20 ends the item on the twentieth unpaused frame.
        CETime--;
        if (CETime <= 0)
        {
            //fire support
            if (transform.parent != null)
                if (transform.parent.tag == "Plane")
                {
                    AirPlane ap = transform.parent.GetComponent<AirPlane>();
                    if (ap)
                        ap.SetLaststage();
                }
            Destroy(this.gameObject);
        }
	}

    void OnTriggerStay(Collider other)
    {
        if (Scene.Run != 0)
            return;
        float dist = Vector3.Distance(other.transform.position, this.transform.position);
        if (dist > DIS)
            return;
        Unit tp = other.GetComponent<Unit>();
        if (tp != null)
        {
            // Headquarters and stronghold point units are exempt from every item type.
            if (tp.isHQ || tp.isPointForStrongHold)
                return;
            switch (thisType)
            {
                case PropsType.ItemType.SpeedAdd:
                    tp.IntensifyMoveSpeed(Val);
                    break;
                case PropsType.ItemType.AttAdd:
                    tp.IntensifyAtt(Val);
                    break;
                case PropsType.ItemType.HpAdd:
                    tp.IntensifyHP(Val);
                    break;
                case PropsType.ItemType.FireSupport:
                case PropsType.ItemType.Strafe:
                    tp.DebuffHP(Val, true, player);
                    break;
            }
        }
        else
        { 
            // Buildings are looked up on the collider's root, and only the damaging types affect
            // them; buff types do nothing here.
            UnitBuild tpi = other.transform.root.GetComponent<UnitBuild>();
            if (tpi != null)
            {
                switch (thisType)
                {
                    case PropsType.ItemType.FireSupport:
                    case PropsType.ItemType.Strafe:
                        tpi.SetDestroy(true,true);
                        break;
                }
            }
        }
    }
}
