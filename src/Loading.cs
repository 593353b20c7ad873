/*
 * Clears the SceneControl state shared between levels, then loads the scene "level" plus
 * Scene.CurLevel asynchronously. DontDestroyOnLoad keeps this object alive while the load runs.
 */
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour {

    private AsyncOperation async;

    void Start ()
    {
	    GameObject choice = GameObject.Find ("Choice");
	    if(choice != null)
		    choice.SetActive(false);

	    SceneControl.usebut.Clear ();
	    SceneControl.Nearest.define = null;
	    SceneControl.Nearest.trans = null;
	    for(int i=0;i<SceneControl.UIUseState.Length;i++){
		    SceneControl.UIUseState[i] = 0;
	    }

	    DontDestroyOnLoad (this);
	    StartCoroutine ("LoadScene");
    }

    IEnumerator LoadScene ()
    {
        string level = "level" + Scene.CurLevel;

        async = Application.LoadLevelAsync(level);
        yield return async;
    }
}
