/*
 * Shows and hides route-completion markers and localized prompt objects for a map view. Every
 * localized array is indexed by Setting.LanguageIndex, so each needs an entry per language, and
 * finish_sign is used as a pair in which setfinish_sign shows exactly one.
 */
using UnityEngine;
using System.Collections;

public class RoadFinished : MonoBehaviour
{
    public GameObject[] finish_sign;//完成的标志
    public GameObject[] finish_text;//过场
    public GameObject[] nonfinish_quit;//没完成时的退出标志
    public GameObject panel;
    public SceneControl sc;
    // Use this for initialization
    void Start()
    {

    }
    public void QuitMap()
    {
        finish_sign[0].SetActive(false);
        finish_sign[1].SetActive(false);
        finish_text[Setting.LanguageIndex].SetActive(false);
    }
    public void Setfinish_text()
    {
        finish_text[Setting.LanguageIndex].SetActive(true);
        StartCoroutine(xiaoshi());
    }
    /// <summary>
    /// Hides the completion text after one second; if LanguageIndex changes in that second, a
    /// different entry is hidden.
    /// </summary>
    IEnumerator xiaoshi()
    {
        yield return new WaitForSeconds(1);
        finish_text[Setting.LanguageIndex].SetActive(false);
    }
    public void setfinish_sign(bool finish)
    {
        finish_sign[0].SetActive(finish);
        finish_sign[1].SetActive(!finish);
    }
    public void setnonfinish_quit()
    {
        panel.SetActive(true);
        nonfinish_quit[Setting.LanguageIndex].SetActive(true);
    }
    /// <summary>
    /// Closes the prompt, then leaves the map through sc.QuitMap; ResCancel closes it without
    /// leaving.
    /// </summary>
    public void ResQuit()
    {
        panel.SetActive(false);
        nonfinish_quit[Setting.LanguageIndex].SetActive(false);
        sc.QuitMap();
    }
    public void ResCancel()
    {
        panel.SetActive(false);
        nonfinish_quit[Setting.LanguageIndex].SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
