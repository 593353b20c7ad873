/*
 * Base scene component that shares one background music source and swaps UI sprites by language.
 * SetBGSourse picks a random new clip once playback ends, and ChangeUIPic picks a sprite set from
 * Setting.LanguageIndex.
 */
using UnityEngine;


using UnityEngine.UI;



public class Scene : MonoBehaviour

{

public Image[] uiImage;
public Sprite[] CPic;
public Sprite[] EPic;
public AudioClip[] BGMusic;
/// <summary>
/// Static, so all Scene instances share the first caller's AudioSource.
/// </summary>
public static AudioSource BGSource;
private bool isp;

public static int Run = -1;
public static  int CurLevel;
public bool isescup=true;
void Awake()
{

}


void Start()

{

}
public virtual void  Reactivation(){}

public  virtual  void  ResSet(){}
public void SetBGSourse()

{



if (BGSource == null)
{
	BGSource = this.GetComponent<AudioSource> ();
}

if (BGSource.isPlaying)

{

isp = true;

}

// isp marks that music was playing, so a new clip starts only after a clip has finished, not
// before anything has played.
if (isp&&!BGSource.isPlaying)

{

isp = false;

BGSource.clip = BGMusic[Tool.GetRandom(0, BGMusic.Length - 1)];

BGSource.Play();

}



}

/// <summary>
/// Scales a 0–100 value to volume, e.g. 50 gives 0.5.
/// </summary>
public virtual void  SetBGMusic(int val){	BGSource.volume = val / 100f;}
public virtual void SetYXMusic(int val){}

public void ChangeUIPic()
{
	for (int i = 0; i < uiImage.Length; i++) {
		// Images and sprite arrays are matched by index; index 0 uses EPic, 1 uses CPic, and any
		// other value leaves the sprites unchanged.
		switch (Setting.LanguageIndex) {
		case 0:
			uiImage [i].sprite = EPic [i];
			break;
		case 1:
			uiImage [i].sprite = CPic [i];
			break;
		default:break;
		}
	}
}

void Update()

{



}

}
