/*
 * Runs the note browser for the AC menu named "NoteBrowser". Each OnEnable narrows the serialized
 * notes to those whose inventory item the player carries and shows the first one. Next and
 * Previous page through that list via LoadNote. LoadNewNote opens one chosen note with paging
 * hidden and stores a callback, which Close runs once after turning the menu off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class NoteBrowser : MonoBehaviour {
  [SerializeField]
  Image _noteSpriteElement;
  [SerializeField]
  Text _noteTextElement;
  [SerializeField]
  Button _nextButton;
  [SerializeField]
  Button _previousButton;
  [SerializeField]
  Button _closeButton;
  [SerializeField]
  List<Note> _notes;

  /// <summary>
  /// Rebuilt in serialized order on every OnEnable; _currentNoteIndex indexes this list, not
  /// _notes.
  /// </summary>
  List<Note> _collectedNotes = new List<Note>();
  int _currentNoteIndex;

  Action _closeCallback;

  [System.Serializable]
	class Note {
    public string name;
    public int invID;
    public NoteType type;
    public Sprite image;
    [Multiline]
    public string text;
    public Font font;
    public int fontSize = 64;
    public Color fontColor = Color.black;

    public enum NoteType {
      Image,
      Letter
    }
  }

  public void OnEnable() {
    _collectedNotes.Clear();
    foreach (Note note in _notes) {
      if (AC.KickStarter.runtimeInventory.IsItemCarried(AC.KickStarter.runtimeInventory.GetItem(note.invID))) {
        _collectedNotes.Add(note);
      }
    }

    // With no carried notes, nothing is loaded and the elements keep whatever they last showed.
    if (_collectedNotes.Count > 0) {
      LoadNote(0);
    }
  }

  public void LoadNote(int index) {
    _currentNoteIndex = index;
    _previousButton.interactable = index > 0;
    // With three collected notes, index 2 disables Next (2 < 2 is false) and index 0 disables
    // Previous, so paging never leaves the list.
    _nextButton.interactable = index < _collectedNotes.Count - 1;
    _previousButton.gameObject.SetActive(_previousButton.interactable);
    _nextButton.gameObject.SetActive(_nextButton.interactable);

    Note note = _collectedNotes[index];
    // Both note types set the sprite; only letters show the text element and apply their own text,
    // font, size and colour.
    _noteTextElement.gameObject.SetActive(note.type == Note.NoteType.Letter);
    _noteSpriteElement.sprite = note.image;
    _noteSpriteElement.SetNativeSize();
    if (note.type == Note.NoteType.Letter) {
      _noteTextElement.text = note.text;
      _noteTextElement.font = note.font;
      _noteTextElement.fontSize = note.fontSize;
      _noteTextElement.color = note.fontColor;
    }
  }

  public void Next() {
    LoadNote(_currentNoteIndex + 1);
  }

  public void Previous() {
    LoadNote(_currentNoteIndex - 1);
  }

  public void Close() {
    AC.Menu menu = AC.PlayerMenus.GetMenuWithName("NoteBrowser");
    menu.TurnOff(true);
    // Cleared after running, so each stored callback fires at most once.
    if (_closeCallback != null) {
      _closeCallback();
      _closeCallback = null;
    }
  }

  /// <summary>
  /// If invID matches no carried note, the note loaded by OnEnable stays shown, yet paging is still
  /// hidden and the callback stored.
  /// </summary>
  public void LoadNewNote(int invID, Action closeCallback) {
    OnEnable();
    for (int i = 0; i < _collectedNotes.Count; i++) {
      if (_collectedNotes[i].invID == invID) {
        LoadNote(i);
        break;
      }
    }
    // Runs after LoadNote so it overrides the button states LoadNote set, leaving only this note
    // reachable.
    _previousButton.interactable = false;
    _nextButton.interactable = false;
    _previousButton.gameObject.SetActive(false);
    _nextButton.gameObject.SetActive(false);
    _closeCallback = closeCallback;
  }

  public void OverrideOnClose(Action closeCallback) {
    _closeCallback = closeCallback;
  }

  public void CloseEnabled(bool enabled) {
    _closeButton.interactable = enabled;
  }
}
