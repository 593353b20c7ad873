/*
 * Represents a defence point made of slot transforms: DefineTrans lists the free slots and
 * DefineObj the units placed here, up to Contain in the attack scene. OnTriggerStay checks each
 * unit standing in the trigger. Depending on SC.SceneType and the unit's tag, it gives the unit
 * the first free slot, moves it here from another point, or swaps it with an occupant. Vacancy
 * puts a freed slot back in the list; in the attack scene it also queues the slot on SC._Replenish
 * so Att sends a new enemy there, and in the defend scene it updates the nearest-point marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class Define : Place
{
    public SceneControl SC;
    public List<Transform> DefineTrans = new List<Transform>();
    public List<GameObject> DefineObj = new List<GameObject>();
	public float AddRange=1f;
    public int Contain=6;
    /// <summary>
    /// Shared by every Define: it counts slots freed in the defend scene, so only the first freed
    /// slot clears NOSEAT.
    /// </summary>
    public static int TotalDefine = 0;
	// Use this for initialization
	void Start () {	
	}

    /// <summary>
    /// Returns the number of free slots, not the number of occupants.
    /// </summary>
    public int IsHaveNum()
    {
        return DefineTrans.Count;
    }
	
	// Update is called once per frame
	void Update () {	
	}
	
	void OnTriggerStay(Collider other)
	{
        if (other.isTrigger)
        {
            return;
        }
        // Outside defend and attack scenes, a point with no free slots ignores units that stay
        // inside it.
        if (SC.SceneType != SceneControl.SCENETYPE.DefScene && SC.SceneType != SceneControl.SCENETYPE.AttScene &&DefineTrans.Count<=0)
        {
            return;
        }
		Unit tx = other.gameObject.GetComponent<Unit>();
        // A unit with EndTrans_line_pos set already stands on its slot, so it is left alone; dead
        // units are skipped too.
        if (tx == null || tx.EndTrans_line_pos != null||tx.GetHP()<=0)
		{
			return;
		}
        switch(SC.SceneType)
        {
            case SceneControl.SCENETYPE.EditScene:
                break;
            case SceneControl.SCENETYPE.AttScene:
                // Only tags 15 to 18 take part. Every branch for a unit with def_line set returns,
                // so the generic assignment at the end serves only units without one.
                if (tx.tag > 18 || tx.tag < 15)
                {
                    return;
                }
                if (tx.def_line != null)
                {
                    if (tx.def_line != this)
                    {
                        if (DefineTrans.Count <= 0)
                        {
                            return;
                        }
                        // While there is room, the unit is diverted here only if a queued vacancy
                        // matches this point's first free slot. That entry is removed so Att sends
                        // no other unit to the slot.
                        if (DefineObj.Count < Contain)
                        {
                            for (int i = 0; i < SC._Replenish.Count; i++)
                            {
                                if (SC._Replenish[i].trans == DefineTrans[0])
                                {
                                    SC._Replenish.RemoveAt(i);
                                    DefineObj.Add(tx.gameObject);
                                    tx.ChangePath(this, DefineTrans[0]);
                                    tx.Range += AddRange;
                                    DefineTrans.RemoveAt(0);
                                    tx.InDefPosition();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // When the point is full, the passing unit takes the first free slot
                            // from the occupant assigned to it, and that occupant is routed to the
                            // passing unit's old point and slot. Null entries left by destroyed
                            // units are pruned during the scan.
                            for(int i=0;i<DefineObj.Count;)
                            {
                                if (DefineObj[i] == null)
                                {
                                    DefineObj.RemoveAt(i);
                                    continue;
                                }
                                Unit nx = DefineObj[i].GetComponent<Unit>();
                                if (nx.defTrans_line_pos == DefineTrans[0])
                                {
                                    tx.def_line.DefineObj.Remove(tx.gameObject);
                                    tx.def_line.DefineObj.Add(nx.gameObject);
                                    DefineObj.RemoveAt(i);
                                    DefineObj.Add(tx.gameObject);
                                    nx.AddPath(ChoiceRoad.GetRoadByTowPoint(nx.def_line, tx.def_line, tx.defTrans_line_pos));
                                    nx.def_line = tx.def_line;
                                    nx.defTrans_line_pos = tx.defTrans_line_pos;
                                    tx.SetDefPos(this, DefineTrans[0]);
                                    tx.Range += AddRange;
                                    DefineTrans.RemoveAt(0);
                                    tx.InDefPosition();
                                    break;
                                }
                                else
                                {
                                    i++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The unit has reached its own point: its assigned slot becomes its end
                        // slot, it walks to that position, and the slot leaves the free list.
                        tx.EndTrans_line_pos=tx.defTrans_line_pos;
                        tx.defTrans_line_pos = null;
                        tx.ChangePath(tx.EndTrans_line_pos.position);
                        tx.Range += AddRange;
                        DefineTrans.Remove(tx.EndTrans_line_pos);
                        tx.InDefPosition();
                    }
                    return;
                }
                break;
            case SceneControl.SCENETYPE.DefScene:
                // Only tags up to ally_3 take part, and as above every def_line branch returns.
                if (tx.tag > (int)Unit_Ally.enumAlly.ally_3)
                {
                    return;
                }
                if (tx.def_line != null)
                {
                    if (tx.def_line != this)
                    {
                        if (DefineTrans.Count > 0)
                        {
                            // The unit leaves its old point, whose slot goes back onto that
                            // point's free list, and takes the first free slot here.
                            tx.def_line.DefineObj.Remove(tx.gameObject);
                            tx.def_line.DefineTrans.Add(tx.defTrans_line_pos);
                            tx.SetDefPos(this, DefineTrans[0]);
                            tx.Range += AddRange;
                            DefineTrans.RemoveAt(0);
                            if (SceneControl.Nearest.trans == tx.EndTrans_line_pos)
                            {
                                SceneControl.UpdateNearestPoint(null, null);
                            }
                            tx.InDefPosition();
                        }
                        else if (DefineObj.Count > 0)
                        {
                            // A destroyed occupant is dropped, and the swap is tried again on a
                            // later trigger call.
                            if (DefineObj[0] == null)
                            {
                                DefineObj.RemoveAt(0);
                                return;
                            }
                            Unit nx = DefineObj[0].GetComponent<Unit>();
                            // With no free slot, the unit swaps with the first occupant: the
                            // occupant inherits the unit's old point and slot, and the unit
                            // settles directly on the occupant's slot here.
                            Transform tmp= nx.defTrans_line_pos;
                            tx.def_line.DefineObj.Add(nx.gameObject);
                            tx.def_line.DefineObj.Remove(tx.gameObject);
                            nx.def_line = tx.def_line;
                            nx.defTrans_line_pos = tx.defTrans_line_pos;
                            DefineObj.RemoveAt(0);
                            tx.def_line = this;
                            tx.defTrans_line_pos = null;
                            tx.EndTrans_line_pos = tmp;
                            tx.ChangePath(tmp.position);
                            tx.Range += AddRange;
                            tx.InDefPosition();
                        }
                    }
                    else
                    {
                        // Settling on its own slot here also removes the unit from DefineObj.
                        tx.EndTrans_line_pos = tx.defTrans_line_pos;
                        tx.defTrans_line_pos = null;
                        DefineObj.Remove(tx.gameObject);
                        tx.ChangePath(tx.EndTrans_line_pos.position);
                        tx.Range += AddRange;
                        tx.InDefPosition();
                    }
                    return;
                }
                break;
            case SceneControl.SCENETYPE.FightScene:
                // The && binds before ||, so tags above ally_3 and below 15 are rejected, as are
                // tags above 18; ally tags and tags 15 to 18 pass.
                if (tx.tag > (int)Unit_Ally.enumAlly.ally_3 && tx.tag < 15 || tx.tag > 18)
                {
                    return;
                }
                break;
            case SceneControl.SCENETYPE.ScrambleScene:
                // Same tag filter as the fight scene.
                if (tx.tag > (int)Unit_Ally.enumAlly.ally_3 && tx.tag < 15 || tx.tag > 18)
                {
                    return;
                }
                break;
            case SceneControl.SCENETYPE.AddPropsScene:
                if (tx.tag > (int)Unit_Ally.enumAlly.ally_3 && tx.tag < 15 || tx.tag > 18)
                {
                    return;
                }
                break;
        }
		// Any unit that is still here gets the first free slot, if there is one, and no record in
		// DefineObj.
		if (DefineTrans.Count > 0)
		{
			tx.SetDefPos(this, DefineTrans[0]);
			DefineTrans.RemoveAt(0);
			tx.Range += AddRange;
            tx.InDefPosition();
		}
	}
    public void Vacancy(Transform trans)
    {
        // The freed slot is queued on SC._Replenish and put back in the free list, and the
        // occupant record pointing at it is removed. The scan stops at the first match and prunes
        // null entries before it.
        if (SC.SceneType == SceneControl.SCENETYPE.AttScene)
        {
            SceneControl.REPLENISH replenish;
            replenish.define = this;
            replenish.trans = trans;
            SC._Replenish.Add(replenish);
            DefineTrans.Add(trans);
            for (int i = 0; i < DefineObj.Count; )
            {
                if (DefineObj[i] == null)
                {
                    DefineObj.RemoveAt(i);
                    continue;
                }
                Unit nx = DefineObj[i].GetComponent<Unit>();
                if (nx.defTrans_line_pos == trans || nx.EndTrans_line_pos == trans)
                {
                    DefineObj.RemoveAt(i);
					return;
                }
                else
                {
                    i++;
                }
            }
        }
        else if (SC.SceneType == SceneControl.SCENETYPE.DefScene && Arrow.Index != -1 && ChoiceRoad.finish)
        {
            // On the first freed slot anywhere, NOSEAT is cleared from the first four UI states.
            if (TotalDefine == 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    SceneControl.UIUseState[i] &= ~UIState.NOSEAT;
                }
            }
            ++TotalDefine;
            DefineTrans.Add(trans);
            // This branch runs only when this point's Arrow has an index and the road is finished.
            // The freed slot becomes the nearest point through UpdateNearestPoint, and the
            // occupant record is removed as in the attack branch.
            SceneControl.UpdateNearestPoint(this, trans);
            for (int i = 0; i < DefineObj.Count; )
            {
                if (DefineObj[i] == null)
                {
                    DefineObj.RemoveAt(i);
                    continue;
                }
                Unit nx = DefineObj[i].GetComponent<Unit>();
                if (nx.defTrans_line_pos == trans || nx.EndTrans_line_pos == trans)
                {
                    DefineObj.RemoveAt(i);
					return;
                }
                else
                {
                    i++;
                }
            }
        }
        else
        {
            // In other scenes the slot only goes back to the free list.
            DefineTrans.Add(trans);
        }
    }
}
