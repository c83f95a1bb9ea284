/*
 * Holds the shared menu assets set in the Inspector: GUI skins, sound sources, power bar and
 * splash textures, and font arrays. The other menus read these fields; the class itself changes
 * none of them.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu ("Scripts/Menus/SubClasses/MenuData")]

public class MenuData : MonoBehaviour
{
	public GUISkin	guiSkin;
    public GUISkin guiSkin2;
	
	public 	AudioSource menuClick;
	public	AudioSource applause;
	public	AudioSource win;
	public	AudioSource menuMusic;
	
	public 	Texture powerBarFilled;
	public 	Texture powerBarEmpty;
    public 	Texture splashScreen;

	public	Font[]		labelFont;
	public	Font[]		smallButtonFont;
	public	Font[]		buttonFont;
	public	Font[]		titleFont;
	public	Font[]		textFont;
	public	Font[]		smallDescriptionFont;
	public	Font[]		gameInfoFont;
	public	Font[]		profileSmallFont;
	public	Font[]		profileLargeFont;
    public	Font[]		liveChatFont;
	
	
	public virtual void Main () {}
}
