/*
 * Close turns off the AC menu named "Tutorial".
 */
using UnityEngine;

public class TutorialMenu : MonoBehaviour {
	
	public void Close() {
		AC.Menu menu = AC.PlayerMenus.GetMenuWithName("Tutorial");
		menu.TurnOff(true);
	}
}
