/*
 * Steps through hint lines, showing ETalk for language index 0 and CTalk for 1; other indexes
 * leave the text unchanged. Each ResTalk shows the next line, and after the last it rewinds, hides
 * the button and calls ResStart. With isGet set, it instead hides the button and calls ResBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintUI : MonoBehaviour
{
    SceneControl control;

    public string[] CTalk;
    public string[] ETalk;
    public string[] CEnemyGet;
    public string[] EEnemyGet;
    public string[] CPlayerGet;
    public string[] EPlayerGet;
    int Index;
    public Text text;
    public GameObject Button;

    private bool isGet;

    void OnLevelWasLoaded(int level)
    {
        control = GetComponent<SceneControl>();
        Index = 0;
        switch (Setting.LanguageIndex)
        {
            case 0: text.text = ETalk[Index]; break;
            case 1: text.text = CTalk[Index]; break;
        }
    }

    public void ResTalk()
    {

        if (isGet)
        {
            isGet = false;
            Button.SetActive(false);
            control.ResBack();
        }
        else
        {
            Index++;
            // The end is judged by CTalk.Length, so ETalk needs at least as many lines.
            if (Index == CTalk.Length)
            {
                Index = 0;
                Button.SetActive(false);
                control.ResStart();
            }
            else
            {
                switch (Setting.LanguageIndex)
                {
                    case 0: text.text = ETalk[Index]; break;
                    case 1: text.text = CTalk[Index]; break;
                }
            }
        }
    }

    void Update()
    {

    }
}
