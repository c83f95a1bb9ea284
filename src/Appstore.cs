/*
 * Guards the scene named SceneX. On start it asks IntelObject's components for a status and waits
 * until the text is filled in. After any answer other than "Authorized Application" it raises the
 * static showerror flag and quits four seconds later. On quit it asks IntelObject to finish the
 * event (only in the Game level), then to disconnect from the store.
 */
using System;
using System.Collections;

[Serializable]
public class Appstore : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUIText IntelObject;

    /// <summary>
    /// Static, so other scripts can read it without a reference; Start resets it to false on each
    /// load.
    /// </summary>
    [NonSerialized]
    public static bool showerror;

    private void Start()
    {
        IntelObject.text = string.Empty;
        showerror = false;
        if(UnityEngine.Application.loadedLevelName == "SceneX")
            StartCoroutine(CheckStatus());
    }

    public virtual IEnumerator CheckStatus()
    {
        IntelObject.text = string.Empty;
        IntelObject.SendMessage("UpdateStatus");
        // An empty text means "no answer yet", which is why it is cleared first; a receiver must
        // write something, or this loop yields forever.
        while(IntelObject.text == string.Empty)
        {
            yield return null;
        }
        if(IntelObject.text != "Authorized Application")
        {
            showerror = true;
            yield return new UnityEngine.WaitForSeconds(4f);
            UnityEngine.Application.Quit();
        }
        else
        {
            IntelObject.text = string.Empty;
        }
    }

    public virtual IEnumerator OnApplicationQuit()
    {
        if(UnityEngine.Application.loadedLevelName == "Game")
            IntelObject.SendMessage("FinishEvent");
        IntelObject.SendMessage("DisconnectFromStore");
        yield return new UnityEngine.WaitForSeconds(2f);
    }
}
