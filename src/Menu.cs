/*
 * Base menu component whose Main method does nothing unless a subclass overrides it.
 */
using UnityEngine;
using Prime31;

[AddComponentMenu("Scripts/Menus/SuperClasses/Menu")]
public class Menu : MonoBehaviour {

	public virtual void Main (){}
}
