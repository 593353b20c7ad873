/*
 * Scores the area around a trigger. Units inside are tracked in Goal, and buildings add to running
 * totals. GetValue weighs both by per-tag weights from two shared tables and scales the sum by
 * Weight. A Weight of 0 turns scoring off, though units that enter still receive
 * SetRemoveMovePath.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupportAI : MonoBehaviour {

    /// <summary>
    /// Both tables are indexed by unit tag and have 30 entries: tags 0 to 12 weigh positive, 15 to
    /// 27 negative, and 13, 14, 28 and 29 zero.
    /// </summary>
    public static List<float> UnitWeightInSup = new List<float>();
    public static List<float> UnitWeightInDaji = new List<float>();
    public float Weight;
    private float Value1;
    private float Value2;
    private Unit c_unit;
    private UnitBuild c_unitbuild;
    private List<GameObject> Goal = new List<GameObject>();
    public Transform[] Child;

    void OnLevelWasLoaded()
    {
        // Filled only while empty, so each static table is built once and kept across later loads.
        if (UnitWeightInSup.Count == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                UnitWeightInSup.Add(1.0f);
            }
            for (int i = 4; i < 9; i++)
            {
                UnitWeightInSup.Add(3.0f);
            }
            for (int i = 9; i < 13; i++)
            {
                UnitWeightInSup.Add(1.0f);
            }
            UnitWeightInSup.Add(0.0f);
            UnitWeightInSup.Add(0.0f);
            for (int i = 15; i < 19; i++)
            {
                UnitWeightInSup.Add(-1.0f);
            }
            for (int i = 19; i < 24; i++)
            {
                UnitWeightInSup.Add(-3.0f);
            }
            for (int i = 24; i < 28; i++)
            {
                UnitWeightInSup.Add(-1.0f);
            }
            UnitWeightInSup.Add(0.0f);
            UnitWeightInSup.Add(0.0f);
            // Index 24 is overridden after the loops, so its -1 becomes -5; indices 7 and 22 of
            // the other table are overridden the same way.
            UnitWeightInSup[24] = -5;
        }
        if (UnitWeightInDaji.Count == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                UnitWeightInDaji.Add(3.0f);
            }
            for (int i = 4; i < 13; i++)
            {
                UnitWeightInDaji.Add(1.0f);
            }
            UnitWeightInDaji[7] = 5;
            UnitWeightInDaji.Add(0.0f);
            UnitWeightInDaji.Add(0.0f);
            for (int i = 15; i < 19; i++)
            {
                UnitWeightInDaji.Add(-3.0f);
            }
            for (int i = 19; i < 28; i++)
            {
                UnitWeightInDaji.Add(-1.0f);
            }
            UnitWeightInDaji[22] = -5;
            UnitWeightInDaji.Add(0.0f);
            UnitWeightInDaji.Add(0.0f);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.isTrigger)
        {
            return;
        }
        c_unit = col.gameObject.GetComponent<Unit>();
        if (c_unit == null&&Weight!=0)
        {
            c_unitbuild = col.gameObject.GetComponent<UnitBuild>();
            if (c_unitbuild == null)
            {
                return;
            }
            // Buildings are counted once on entry, added for Player-tagged ones and subtracted
            // otherwise, and leaving never undoes it.
            if (col.gameObject.tag == "Player")
            {
                Value1 += UnitWeightInSup[c_unitbuild.tag];
                Value2 += UnitWeightInDaji[c_unitbuild.tag];
            }
            else
            {
                Value1 -= UnitWeightInSup[c_unitbuild.tag];
                Value2 -= UnitWeightInDaji[c_unitbuild.tag];
            }
        }
        else if(c_unit!=null)
        {
            if (Weight != 0.0f)
            {
                Goal.Add(col.gameObject);
            }
            c_unit.SetRemoveMovePath(transform.position);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (Weight == 0)
        {
            return;
        }
        // Removing an object that isn't in Goal, such as a building, leaves the list unchanged.
        Goal.Remove(col.gameObject);
    }

    public float GetValue(bool sup)
    {
        float value = 0.0f;
        if (Weight == 0)
        {
            return 0.0f;
        }
        for (int i=0;i<Goal.Count;i++)
        {
            if (Goal[i] == null)
            {
                continue;
            }
            c_unit = Goal[i].GetComponent<Unit>();
            if (c_unit == null)
            {
                continue;
            }
            // Example: with Weight 2, Goal holding tags 5 and 20, and a Value1 of 1, the support
            // score is (3 - 3 + 1) * 2 = 2.
            value += sup ? UnitWeightInSup[c_unit.tag] : UnitWeightInDaji[c_unit.tag];
        }
        return (value+(sup?Value1:Value2))*Weight;

    }


    /// <summary>
    /// Only units are forgotten; the building totals in Value1 and Value2 stay.
    /// </summary>
    public void Clear()
    {
        Goal.Clear();
    }
}
