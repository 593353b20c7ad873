/*
 * Shows lang[0] when the language index is 0 and lang[1] otherwise; resback loads "Start".
 */
using UnityEngine;
using UnityEngine.UI;

public class Meno : Scene {

	public GameObject[] lang;

	void Start ()
	{
		if(Setting.LanguageIndex == 0){
			lang[0].SetActive(true);
			lang[1].SetActive(false);
		}else{
			lang[1].SetActive(true);
			lang[0].SetActive(false);
		}
	}

	public void resback ()
	{
	    Application.LoadLevel ("Start");
	}
}
