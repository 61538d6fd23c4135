/*
 * Handles the AC "Pause" menu's buttons. Continue closes the menu, save closes it and then writes
 * slot 0, quit exits. The save button is hidden at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
  [SerializeField]
  Button _saveButton;
  
  void Start() {
    _saveButton.gameObject.SetActive(false);
  }

  public void ContinueGame() {
    AC.Menu menu = AC.PlayerMenus.GetMenuWithName("Pause");
    menu.TurnOff(true);
  }

  public void SaveGame() {
    ContinueGame();
    AC.KickStarter.saveSystem.SaveSaveGame(0);
  }

  public void QuitGame() {
    Application.Quit();
  }
}
