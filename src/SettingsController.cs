/*
 * Holds inspector-set options for message display, saving, uploading, downloading, random phrases,
 * paging and controls. It has no behaviour of its own; other components read these public fields,
 * and the values here apply only until the inspector changes them.
 */
using UnityEngine;


[System.Serializable]
public class SettingsController : MonoBehaviour
{
	public float messageTimerDisplay = 7.5f;
	
	public bool canManualSave = true;
	public bool doesAutoSaveByTime = true;
	public float timeToAutoSave = 25;
	public bool doesAutoSaveAtEndOfLevel = true;
	public bool silentAutoSave = true;

	public bool canManualUpload = true;
	public bool doesAutoUploadByTime = true;
	public float timeToAutoUpload = 25;
	public bool doesAutoUploadAtEndOfLevel = true;
	public bool silentAutoUpload = true;
	
	public bool useRandomPhrases = true;
	public float timeToPhrase = 15;
	public int entriesPerPage = 10;
	
	public bool doesAutoDownloadByTime = true;
	public float timeToAutoDownload = 20;
	public bool doesAutoDownloadAtEndOfLevel = true;
	public bool silentAutoDownload = true;
	
	public int controlScheme;
	public int inverseY;
}
