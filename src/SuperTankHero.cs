/*
 * Counts down a tank's turrets through TankTurretDeath. When TurretNum reaches zero, it reports
 * the death with Camp and Money to SceneControl, then after a short coroutine delay spawns
 * destroyPre and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTankHero : MonoBehaviour {
    public int Camp;
    public int Money;
    public int TurretNum = 4;
    public GameObject destroyPre;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator DestroyThis()
    {
        yield return new WaitForSeconds(0.005f);
        Instantiate(destroyPre, this.transform.position, this.transform.rotation);
        Destroy(this.gameObject);
    }
    public void TankTurretDeath(bool hlzy,bool player)
    {
        TurretNum--;
        if(TurretNum <= 0)
        {
            SceneControl sc = GameObject.Find("Scene").GetComponent<SceneControl>();
            sc.Death(Camp, Money,hlzy,player,UnitType.Unit_Type.Soldier);
            StartCoroutine(DestroyThis());
        }
    }
}
