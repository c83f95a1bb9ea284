// Stand-in for the app-store licence component (it sits beside a GUIText and answers in it, as a
// licence SDK does). The licence service can't be had here, so every check is refused; the other
// messages do nothing.
using UnityEngine;

public class LicenceCheck : MonoBehaviour
{
	internal const string Refusal = "Unlicensed Application";

	void CheckApplication() { Answer(); }
	void UpdateStatus() { Answer(); }
	void StartEvent() { }
	void FinishEvent() { }
	void DisconnectFromStore() { }

	void Answer()
	{
		GetComponent<GUIText>().text = Refusal;
	}
}
