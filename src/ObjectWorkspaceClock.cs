/*
 * Drives a puzzle clock whose hands show values derived from the set hour and minute. It tweens or
 * snaps the hands, shows a hidden note and its hotspot only while neither hand reads 6, and
 * reports the solved reading.
 */
using UnityEngine;

public class ObjectWorkspaceClock : MonoBehaviour {
  public const int HOUR_VAR_ID = 5;
  public const int MINUTE_VAR_ID = 6;
	public const int UNDARK_NOTE_ID = 19;

  [SerializeField]
  Transform _hourHand;
  [SerializeField]
  Transform _minuteHand;
  [SerializeField]
  Renderer _hiddenNote;
  [SerializeField]
  AC.Hotspot _noteHotspot;

  int _hour = 6;
  int _minute = 12;
  private int _resultHour;
  private int _resultMinute;

  /// <summary>
  /// Reads AC local variables 5 and 6 and snaps the hands without tweening.
  /// </summary>
  void LoadTime() {
    _hour = AC.LocalVariables.GetIntegerValue(HOUR_VAR_ID);
    _minute = AC.LocalVariables.GetIntegerValue(MINUTE_VAR_ID);
    ChangeTime(true);
  }

  public void SetHour(int hour) {
    _hour = hour;
    ChangeTime();
  }

  public void SetMinute(int minute) {
    _minute = minute;
    ChangeTime();
  }

  void ChangeTime(bool instant = false) {
    // Hour runs backwards and minute is offset by 3: the defaults 6 and 12 give 0 and 15, which
    // wraps to 3.
    int resultHour = 6 - _hour;
    int resultMinute = _minute + 3;
    while (resultMinute < 0) {
      resultMinute += 12;
    }
    while (resultHour < 0) {
      resultHour += 12;
    }
    // Results end in 0..12, with 12 kept as is, so the angles below use % 12.
    while (resultMinute > 12) {
      resultMinute -= 12;
    }
    while (resultHour > 12) {
      resultHour -= 12;
    }

    // Uses the previous reading, before it is overwritten.
    bool wasHidden = _resultHour == 6 || _resultMinute == 6;
    _resultHour = resultHour;
    _resultMinute = resultMinute;

    // Hands are found by tag on every call, replacing the serialized references.
    _hourHand = GameObject.FindGameObjectWithTag("ClockHourHand").transform;
    _minuteHand = GameObject.FindGameObjectWithTag("ClockMinuteHand").transform;
    if (instant) {
      _hourHand.transform.rotation = Quaternion.Euler(_hourHand.transform.rotation.eulerAngles.x,
                                                      _hourHand.transform.rotation.eulerAngles.y,
                                                      (-360.0f / 12) * (resultHour % 12));
      _minuteHand.transform.rotation = Quaternion.Euler(_minuteHand.transform.rotation.eulerAngles.x,
                                                        _minuteHand.transform.rotation.eulerAngles.y,
                                                        (-360.0f / 12) * (resultMinute % 12));
    } else {
      // Minus 30 degrees per step equals the -360/12 used in the instant branch.
      LeanTween.rotateZ(_hourHand.gameObject, -30 * (resultHour % 12), 0.3f).setEase(LeanTweenType.easeOutSine);
      LeanTween.rotateZ(_minuteHand.gameObject, -30 * (resultMinute % 12), 0.3f).setEase(LeanTweenType.easeOutSine);
    }
		// Leaving a 6 reading shows the note at once and cancels any pending hide. Landing on 6
		// hides it after the 0.3 s tween.
		if (wasHidden && IsNoteVisible()) {
      CancelInvoke();
      SetNoteVisible(true);
    } else if(!IsNoteVisible()) {
      Invoke("HideNote", 0.3f);
    }
  }

  bool IsNoteVisible() {
    return _resultHour != 6 && _resultMinute != 6;
  }

  void SetNoteVisible(bool visible) {
    // The note stays hidden once the player carries inventory item 19.
    _hiddenNote.enabled = visible && !AC.KickStarter.runtimeInventory.IsItemCarried(AC.KickStarter.runtimeInventory.GetItem(UNDARK_NOTE_ID));
    if (_hiddenNote.enabled) {
      _noteHotspot.TurnOn();
    } else {
      _noteHotspot.TurnOff();
    }
  }

	void HideNote() {
    SetNoteVisible(false);
  }

  public bool IsCorrectTime() {
    // For example, _hour 10 and _minute 6 give readings 8 and 9.
    return _resultHour == 8 && _resultMinute == 9;
  }
}
