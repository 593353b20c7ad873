/*
 * A level-selection panel: ResUp and ResDown move a selected index, and each move swaps the
 * foreground and level sprites and the caption picked by Setting.LanguageIndex. ChoiceLevel opens
 * the panel, hides the caller's object and keeps it in Into so that ResBack can show it again.
 * ResSure stores the index in Scene.CurLevel and loads the "Loading" scene. The ButtonUp and
 * ButtonDown flags decide which arrows Update accepts from mouse raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Choice : MonoBehaviour {
	[HideInInspector]
	public GameObject Into;
	public Image ForeGround;
    /// <summary>
    /// Each flag is cleared when the index reaches its bound, and Update calls ResDown or ResUp
    /// only while the matching flag is true.
    /// </summary>
    bool ButtonDown = false;
    bool ButtonUp = false;

	public Image CurLevel;
	public Sprite[] Level;

	/// <summary>
	/// Index into scene, Level, CTalk and ETalk, held between 0 and Setting.MaxLevel, so each array
	/// needs at least MaxLevel + 1 entries.
	/// </summary>
	int choice = 0;

	public GameObject ShowDown;
	public Sprite[] scene;
	public Text Speak;
	
	public string[] CTalk;
	public string[] ETalk;

	Ray ray;
	RaycastHit hitinfo;
	GameObject obj;

	public Setting My_set;

	void Start(){
	}

	public void ResDown(){
		// At the lower bound nothing changes except that the back arrow is disabled.
		if(choice <= 0){
            ButtonDown = false;
			choice = 0;
            return;
		}

		choice --;
		ForeGround.sprite = scene[choice];
		CurLevel.sprite = Level[choice];
		switch(Setting.LanguageIndex){
		   case 0:
		   	Speak.text = ETalk[choice];
                break;
		   case 1:
		   	Speak.text = CTalk[choice];
		   	break;
		}
		// Caption strings may hold a literal backslash followed by n, and this turns it into a
		// real line break.
		Speak.text = Speak.text.Replace ("\\n","\n");

        // Stepping down always leaves room to step up again.
        ButtonUp = true;

        // With LastLevel 3, moving from 3 to 2 shows ShowDown, and ResUp hides it again on
        // reaching 3.
        if(choice == Setting.LastLevel - 1)
        {
            ShowDown.SetActive(true);
        }
	}

	public void ResUp(){
		// A call made at MaxLevel only clears ButtonUp; the index does not move.
		if(choice >= Setting.MaxLevel){
            ButtonUp = false;
			choice = Setting.MaxLevel;
            return;
		}

		choice ++;
		ForeGround.sprite = scene[choice];
		CurLevel.sprite = Level[choice];
		switch(Setting.LanguageIndex){
		   case 0:
		   	Speak.text = ETalk[choice];
                break;
		   case 1:
		   	Speak.text = CTalk[choice];
		   	break;
		}
		Speak.text = Speak.text.Replace ("\\n","\n");
        
        ButtonDown = true;

        if (choice == Setting.LastLevel)
        {
            ShowDown.SetActive(false);
        }
	}

	public void ResSure(){
		Setting.InitOpen = 2;
		Scene.CurLevel = choice;
		Scene.Run = -1;
		Application.LoadLevel ("Loading");
	}

	public void ResBack(){
		Setting.InitOpen = 2;
		// Into is null if ChoiceLevel was given null, so nothing is restored.
		if(Into!= null)
		   Into.SetActive(true);
		gameObject.SetActive (false);
	}

	public void ChoiceLevel(int cl,GameObject into){
		Setting.InitOpen = 6;
		Into = into;
		gameObject.SetActive (true);

		if(Into != null)
		   Into.SetActive (false);

		choice = cl;
		// A negative or zero start index is clamped to 0 with the back arrow disabled.
		if(choice <= 0){
            ButtonDown = false;
			choice = 0;
		}
        else
        {
            ButtonDown = true;
        }

        // When cl equals LastLevel, ButtonUp keeps its previous value; otherwise the index is
        // clamped at MaxLevel.
        if (choice == Setting.LastLevel)
        {
            ShowDown.SetActive(false);
        }
        else
        {
            if (choice >= Setting.MaxLevel)
            {
                ButtonUp = false;
                choice = Setting.MaxLevel;
            }
            else
            {
                ButtonUp = true;
            }
        }

		ForeGround.sprite = scene[choice];
		CurLevel.sprite = Level[choice];
		switch(Setting.LanguageIndex){
		   case 0:
		   	Speak.text = ETalk[choice];
			// Two shared images in My_set, entries 10 and 11, also switch to the current
			// language's pictures.
			My_set.uiImage[10].sprite = My_set.EPic[10];
			My_set.uiImage[11].sprite = My_set.EPic[11];
            break;
		   case 1:
		   	Speak.text = CTalk[choice];
			My_set.uiImage[10].sprite = My_set.CPic[10];
			My_set.uiImage[11].sprite = My_set.CPic[11];
		   	break;
		}
		Speak.text = Speak.text.Replace ("\\n","\n");
	}

    void Update()
    {
	    if(Input.GetKeyDown(KeyCode.Escape)){
		   ResBack ();
	    }

        if (Input.GetMouseButtonDown(0))
        {
            // The arrows are 3D colliders, matched by object name: Next, Back, Yes or Return.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hitinfo))
            {
                obj = hitinfo.collider.gameObject;
                if (ButtonUp && obj.name == "Next")
                {
                    ResUp();
                }
                else if (ButtonDown && obj.name == "Back")
                {
                    ResDown();
                }
                else if (obj.name == "Yes")
                {
                    ResSure();
                }
                else if (obj.name == "Return")
                {
                    ResBack();
                }
            }
        }
    }
}
