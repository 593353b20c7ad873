/*
 * Lets the player build a route by picking arrows in a branching graph. An arrow can be picked
 * only if RoadType bit 1 marks it as a start, or if its parent arrow, Come, offered it. Picking an
 * arrow replaces the parent's previous pick, records the depth in Index, reports the pick to
 * ChoiceRoad and offers its Children. An arrow with bit 2 finishes the road, and one with a single
 * child picks that child at once.
 */
using UnityEngine;

public class RoadArrow : MonoBehaviour {

	public int RoadType;
	[HideInInspector]
	public int Index=-1; 
	private RoadArrow Come;
	public RoadArrow[] Children;
	public RoadArrow[] Father;
	private RoadArrow Choice;
	public Transform[] Road;

	public SpriteRenderer Arraw;
	public Color ChoiceColor,UnchoiceColor,CouldchoiceColor;
    public Define[] _Define;
    public SceneControl SC;
    void Awake()
    {
        Arraw.color = UnchoiceColor;
    }

    public void Choise()
    {
        if (Come==null)
        {
            if ((RoadType & 1) == 0)
            {
                return;
            }
        }
        else
        {
            // Picking the current choice again does nothing, and so does picking an arrow that
            // already has its own pick downstream.
            if (Come.Choice == this)
            {
                return;
            }
            else if (Choice != null)
            {
                return;
            }
        }
        if (Come != null)
        {
            // The replaced pick is reset one level deep: it becomes offerable again, and its
            // children lose their parent link and colour.
            if (Come.Choice!=null)
            {
                Come.Choice.Arraw.color = CouldchoiceColor;
                Come.Choice.Index = -1;
                for (int i = 0; i < Come.Choice.Children.Length; i++)
                {
                    Come.Choice.Children[i].Come = null;
                    Come.Choice.Children[i].Arraw.color = Come.Choice.Children[i].UnchoiceColor;
                }
                Come.Choice.Choice = null;
            }
            Come.Choice = this;
            ChoiceRoad.UpdateRoad(this, Come.Index+1);
            // Index is the depth along the road: a start arrow is 0, and each step adds 1.
            Index = Come.Index + 1;
        }
        else
        {
            Index = 0;
            ChoiceRoad.UpdateRoad(this, Index);
        }
        // Changing a finished road reopens it and sets NOROAD on the SM unit buttons' states.
        if (ChoiceRoad.finish)
        {
            ChoiceRoad.finish = false;
            for (int i = 0; i < SceneControl.SM; i++)
            {
                SceneControl.UIUseState[i] |= UIState.NOROAD;
            }
            SC.ChangeRoad();
        }
        for (int i = 0; i < Children.Length; i++)
        {
            Children[i].Come = this;
            Children[i].Arraw.color = Children[i].CouldchoiceColor;
        }
        Arraw.color = ChoiceColor;
        if ((RoadType & 2) != 0)
        {
            ChoiceRoad.finish = true;
            SC.FinishRoad();
        }
        else if (Children.Length == 1)
        {
            Children[0].Choise();
        }
    }

    public void Cancel()
    {
        Arraw.color = UnchoiceColor;
        Index = -1;
        Choice = null;
        for (int i = 0; i < Children.Length; i++)
        {
            Children[i].Come = null;
            Children[i].Arraw.color = Children[i].UnchoiceColor;
        }
    }
	// Update is called once per frame
	void Update () {
	}
}
