/*
 * Title buttons start a new game by running the serialized ActionList asset or continue by loading
 * save slot 0. Either choice then makes the canvas group non-interactive, so no further button
 * responds.
 */
using UnityEngine;
using AC;

public class TitleScreen : MonoBehaviour {
  [SerializeField]
  ActionListAsset _startGame;
  [SerializeField]
  UnityEngine.UI.Button _continueButton;

  void Start() {}

  public void StartGame() {
    AdvGame.RunActionListAsset(_startGame);
    GetComponent<CanvasGroup>().interactable = false;
  }

  public void ContinueGame() {
    KickStarter.saveSystem.LoadSaveGame(0);
    GetComponent<CanvasGroup>().interactable = false;
  }

  public void QuitGame() {
    Application.Quit();
  }
}
