/*
 * Builds routes through a graph of RoadArrow segments, each holding Road waypoints and Father and
 * Children links, and keeps the results in static lists shared by every instance. Road is the
 * chain being chosen and Default its committed copy, while SceneControl.Playerroad and Enemyroad
 * hold flattened waypoints. Enemy routes run from the stored End arrow back through random
 * fathers. The point-based helpers return waypoints in reverse segment order and use RW as shared
 * scratch.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChoiceRoad : MonoBehaviour {

    public static bool finish = true;

    public RoadArrow Begin;
    public RoadArrow End;

    static RoadArrow end = null;

    public List<RoadArrow> InitWay = new List<RoadArrow>();

    public static List<RoadArrow> Road = new List<RoadArrow>();
    public static List<RoadArrow> Default = new List<RoadArrow>();

    private static List<RoadArrow> RW = new List<RoadArrow>();

    /// <summary>
    /// On load, each InitWay arrow makes its choice; if finish is true afterwards, the player road
    /// is committed and the map is quit through SceneControl.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Road.Clear();
        Default.Clear();
        finish = false;
        for (int i = 0; i < InitWay.Count; i++) { InitWay[i].Choise(); }
        end = End;
        if (finish)
        {
            GetPlayerRoad();
            SceneControl sc = GetComponent<SceneControl>();
            sc.roadfinished.QuitMap();
        }
    }

    public static void Cancel()
    {
        // Cancels every committed arrow, then chooses them again, skipping any arrow right after
        // one with exactly one child: for A (2 children), B (1 child), C, only A and B are chosen.
        bool last = false;
        for (int i = 0; i < Default.Count; i++)
        {
            Default[i].Cancel();
        }
        for (int i = 0; i < Default.Count; i++)
        {
            if (!last) { Default[i].Choise(); }
            last = Default[i].Children.Length == 1;
        }
    }

    public static void UpdateRoad(RoadArrow node, int index)
    {
        // Keeps Road[0..index-1] and puts node at index. With 5 entries and index 2, Road[3] and
        // Road[4] are cancelled, three entries from 2 are removed and node becomes the third
        // entry. Road[index] itself is not cancelled, and an index beyond Count just appends.
        int index2 = Road.Count - index;
        if (index2 > 0)
        {
            for (int i = index + 1; i < Road.Count; i++)
            {
                Road[i].Cancel();
            }
            Road.RemoveRange(index, index2);
        }
        Road.Add(node);
        
    }

    public static void GetPlayerRoad()
    {
        SceneControl.Playerroad.Clear();
        // Clears NOROAD from the SM unit buttons' states when the road is rebuilt.
        for (int i = 0; i < SceneControl.SM; i++) { SceneControl.UIUseState[i] &= ~UIState.NOROAD; }
        
        // Default becomes a copy of Road, and Playerroad lists every waypoint of each arrow in
        // chain order.
        Default.Clear();
        for (int i = 0; i < Road.Count; i++)
        {
            Default.Add(Road[i]);
        }

        for (int i = 0; i < Default.Count; i++)
        {
            int length = Default[i].Road.Length;
            for (int j = 0; j < length; j++)
            {
                SceneControl.Playerroad.Add(Default[i].Road[j]);
            }
        }
    }

    public static void CountDefine()
    {
        SceneControl.Nearest.define = null;
        Define.TotalDefine = 0;
        for (int i = 0; i < Default.Count; i++)
        {
            int length = Default[i]._Define.Length;
            for (int j = 0; j < length; j++)
            {
                Define.TotalDefine += Default[i]._Define[j].DefineTrans.Count;
            }
        }
        if (Define.TotalDefine == 0)
        {
            // With no defence posts, NOSEAT is set on the first four UI slots; otherwise it is
            // cleared and the first post is chosen.
            for (int i = 0; i < 4; i++) { SceneControl.UIUseState[i] |= UIState.NOSEAT; }
        }
        else
        {
            for (int i = 0; i < 4; i++) { SceneControl.UIUseState[i] &= ~UIState.NOSEAT; }
            SceneControl.GetNextDefinePoint(0);
        }
    }

    public static void GetEnemyRoad()
    {
        SceneControl.Enemyroad.Clear();

        // Walks from the End arrow toward the start, adding each arrow's waypoints last to first.
        // It stops after an arrow flagged StopType.Whole and otherwise follows a random Father.
        RoadArrow E = end;
        while(true)
        {
            for (int i = E.Road.Length - 1; i >= 0; i--)
            {
                SceneControl.Enemyroad.Add(E.Road[i]);
            }
            if ((E.RoadType & RoadTypeEnum.StopType.Whole) != 0) { return; }
            E = E.Father[Tool.GetRandom(0, E.Father.Length - 1)];
        }
    }

    public static List<Transform> GetRoadByPoint(Place place, bool walk, Transform trans)
    {
        // Descends through random children to an arrow with none, so RW holds place.Arrow first
        // and that leaf last. The leaf and every arrow between it and place.Arrow are added leaf
        // first, each reversed.
        RoadArrow RA = place.Arrow;
        RW.Clear();
        while (true)
        {
            RW.Add(RA);
            if (RA.Children.Length < 1)
            {
                break;
            }
            RA = RA.Children[Tool.GetRandom(0, RA.Children.Length - 1)];
        }

        List<Transform> P = new List<Transform>();

        for (int i = RW.Count - 1; i > 0; i--)
        {
            for (int j = RW[i].Road.Length - 1; j >= 0; j--)
            {
                P.Add(RW[i].Road[j]);
            }
        }

        RA = place.Arrow;
        // With walk, continues from place.Arrow up through random fathers until it reaches an
        // arrow flagged StopType.Selfish, whose waypoints are included.
        if (walk)
        {
            while (true)
            {
                for (int j = RA.Road.Length - 1; j >= 0; j--)
                {
                    P.Add(RA.Road[j]);
                }
                if ((RA.RoadType & RoadTypeEnum.StopType.Selfish) != 0)
                {
                    break;
                }
                RA = RA.Father[Tool.GetRandom(0, RA.Father.Length - 1)];
            }
        }
        else
        {
            // Road length 4 and Index 1 give Road[3], Road[2], Road[1], then trans.
            for (int i = RA.Road.Length - 1; i >= place.Index; i--)
            {
                P.Add(RA.Road[i]);
            }
            P.Add(trans);
        }
        return P;
    }

    /// <summary>
    /// Depth-first search down Children from ra; on success RW is filled while unwinding, so it
    /// reads find first and ra last.
    /// </summary>
    static bool GetRw(RoadArrow ra, RoadArrow find)
    {
        if(ra == find)
        {
            RW.Add(ra);
            return true;
        }
        for (int i = 0; i < ra.Children.Length; i++)
        {
            if (GetRw(ra.Children[i], find))
            {
                RW.Add(ra);
                return true;
            }
        }
        return false;
    }

    public static List<Transform> GetRoadByTowPoint(Place placestart,Place placeend,Transform trans)
    {
        RW.Clear();
        // placestart.Arrow must be placeend.Arrow or one of its descendants; otherwise null is
        // returned.
        if (!GetRw(placeend.Arrow,placestart.Arrow))
        {
            return null;
        }

        List<Transform> P = new List<Transform>();


        if (placestart.Arrow == placeend.Arrow)
        {
            // Index 5 and 2 give Road[4], Road[3], Road[2]; if placestart.Index is not above
            // placeend.Index, only trans is returned.
            for (int i = placestart.Index - 1; i >= placeend.Index; i--)
            {
                P.Add(placestart.Arrow.Road[i]);
            }
        }
        else
        {
            for (int i = placestart.Index - 1; i >= 0; i--)
            {
                P.Add(placestart.Arrow.Road[i]);
            }

            // RW's first and last entries are the start and end arrows, handled around this loop,
            // so only the arrows between them are added whole.
            for (int i = 1; i < RW.Count - 1; i++)
            {
                for (int j = RW[i].Road.Length - 1; j >= 0; j--)
                {
                    P.Add(RW[i].Road[j]);
                }
            }
            for (int i = placeend.Arrow.Road.Length - 1; i >= placeend.Index; i--)
            {
                P.Add(placeend.Arrow.Road[i]);
            }
        }
        P.Add(trans);

        return P;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
