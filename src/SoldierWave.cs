/*
 * Chains several SoldierList lists into a wave. Each call takes the next unit from the current
 * list; when a list ends, the cooldown becomes BirthInterTime and the next list starts. With
 * Circulation set, the wave repeats, and soldiernum counts down by each finished list's length to
 * decide when a full round of SoldierNum has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldierWave : MonoBehaviour {
	private int Index=0;
	public float BirthInterTime=5f;
    public float MinInterTime = 0.5f;
	public bool Circulation;
	public List<SoldierList> SL=new List<SoldierList>();
    public int SoldierNum = 0;
	private int soldiernum;
	public void SetInterTime(float time1,float time2)
    {
        BirthInterTime += time1;
        if (BirthInterTime < MinInterTime)
        {
            BirthInterTime = MinInterTime;
        }
        for (int i = 0; i < SL.Count; i++)
        {
            SL[i].SetInterTime(time2);
        }
    }

	public bool GetSoldier(ref int index,ref float cooltime,bool isEnemy=true)
	{
		if (Index < SL.Count)
		{
			if (SL[Index].GetSoldier(ref index,ref cooltime,isEnemy))
			{
				return true;

			}
		    cooltime=BirthInterTime;
			if (soldiernum > 0)
			{
				if (soldiernum >= SL[Index].Soldier.Length)
				{
					soldiernum -= SL[Index].Soldier.Length;
				}
				else
				{
					soldiernum = 0;
				}
			}
			if((++Index)==SL.Count)
			{
				Index=0;
				if (Circulation)
				{
					// With Circulation set, the call returns false only when the round's count has
					// run out, and the count is then refilled.
					if(soldiernum==0)
					{
						soldiernum=SoldierNum;
						return false;
					}
                    return true;
				}
				return false;
			}
			return true;
		}
		Index=0;
		return false;
		
	}
	void Awake () {
		soldiernum = SoldierNum;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
