using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles the panel GB together with the label for Setting.LanguageIndex, and sets the button
/// sprite to UpDown[0] when open and UpDown[1] when closed.
/// </summary>
public class UpdownDir : MonoBehaviour {
    public Sprite[] UpDown;
	public GameObject[]  my_text; 
	private Image my_button;
    public GameObject GB;
	private  bool isopened=true;
	
	// Use this for initialization
	void Start () {
		  	my_button = GetComponent<Image>();
	}
	public void OnMyclick(){
		if(isopened){
			my_text[Setting.LanguageIndex].SetActive(false);
			my_button.sprite = UpDown[1];
            GB.SetActive(false);
		}else{
			my_text[Setting.LanguageIndex].SetActive(true);
			my_button.sprite = UpDown[0];
            GB.SetActive(true);
		}
		isopened=!isopened;
	}
	// Update is called once per frame
	void Update () {
        if (isopened&&!my_text[Setting.LanguageIndex].active){
			my_text[Setting.LanguageIndex].SetActive(true);
            // Assumes two labels: while open, a hidden current label is shown and the other one is
            // hidden.
            int ip = Setting.LanguageIndex == 1 ? 0 : 1;
			my_text[ip].SetActive(false);
		}
	}
}
