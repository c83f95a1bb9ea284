/*
 * Startup gate: shows "Loading..." and asks IntelObject's components to check the application,
 * then waits for the text to change. It then either quits after three seconds or starts the event
 * and lets Update load SceneX.
 */
using System;
using System.Collections;

[Serializable]
public class Intro : UnityEngine.MonoBehaviour
{
    bool allchecks;
    public UnityEngine.GUIText IntelObject;

    private void Start()
    {
        allchecks = false;
        StartCoroutine(InitializeGame());
    }

    public virtual IEnumerator InitializeGame()
    {
        IntelObject.text = "Loading...";
        object MyVideoTexture = null;
        yield return null;
        IntelObject.SendMessage("CheckApplication");
        // Any text other than "Loading..." counts as an answer, so the checker must replace it.
        while(IntelObject.text == "Loading...")
        {
            yield return null;
        }
        if(IntelObject.text != "Authorized Application")
        {
            yield return new UnityEngine.WaitForSeconds(3f);
            UnityEngine.Application.Quit();
        }
        else
        {
            IntelObject.text = "Loading...";
            IntelObject.SendMessage("StartEvent");
            allchecks = true;
        }
    }

    private void Update()
    {
        // The flag stays true once set, so LoadLevel is called on each Update until the scene
        // changes.
        if(allchecks == true)
        {
            UnityEngine.Application.LoadLevel("SceneX");
        }
    }
}
