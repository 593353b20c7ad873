/*
 * Holds one list of unit indices, handed out one per call. Each call also returns the spawn
 * interval BirthInterTime, which SetInterTime shifts but keeps at or above MinInterTime.
 */
using UnityEngine;

public class SoldierList : MonoBehaviour {

	private int Index=0;
	public int[] Soldier;
    public SceneControl control;
    private int min, max;
	public float BirthInterTime=0.5f;
    public float MinInterTime = 0.1f;
    void OnLevelWasLoaded()
    {
        // Random picks range from 15 up to 18, capped at the last index of control.Useful.
        min = 15;
        if (control.Useful.Length > 19)
        {
            max = 18;
        }
        else
        {
            max = control.Useful.Length - 1;
        }
    }
    public void SetInterTime(float time)
    {
        BirthInterTime += time;
        if (BirthInterTime < MinInterTime)
        {
            BirthInterTime = MinInterTime;
        }
    }
	public bool GetSoldier(ref int index,ref float cooltime,bool isEnemy=true)
	{
		// Enemy callers trigger ChoiceRoad.GetEnemyRoad at the start of each pass through the
		// list.
		if(Index==0&&isEnemy)
		{
			ChoiceRoad.GetEnemyRoad();
		}
		if (Index < Soldier.Length)
		{
            // An entry of -1 means a random index from min to max that control.Useful marks true.
            if (Soldier[Index] == -1)
            {
                do
                {
                    index = Tool.GetRandom(min, max);
                } while (!control.Useful[index]);
            }
            else
            {
                index = Soldier[Index];
            }
			cooltime=BirthInterTime;
			// The last entry still yields an index, but the call returns false and rewinds: with
			// three entries, calls return true, true, false.
			if((++Index)==Soldier.Length)
			{
				Index=0;
				return false;
			}
			return true;
		}
		Index=0;
		return false;
		
	}
	// Update is called once per frame
	void Update () {
	}
}
