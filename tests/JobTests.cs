/*
 * Checks the scene's objects against expected behaviour by typing lines into a fresh Scene and
 * reading its State. Each test gets a new Scene from the field initializer. Do asserts that every
 * line was followed, and Shows asserts that each expected part appears within some State line. The
 * Scene constructor clears the static lists, but Time.time keeps running across tests, and saves
 * go wherever Application.persistentDataPath points.
 */
using UnityEngine;
using Xunit;

// One class: the tests share the stand-ins' global state, so they run one at a time.
public class JobTests {
  Scene _scene = new();

  void Do(params string[] lines) {
    foreach (var line in lines) Assert.True(_scene.Run(line));
  }

  void Shows(params string[] parts) {
    foreach (var part in parts) Assert.Contains(_scene.State(), line => line.Contains(part));
  }

  /// <summary>
  /// Creates a new temporary folder and points saves at it, so save0.json from one test never meets
  /// another's; returns that folder's path.
  /// </summary>
  static string UseSaveFolder() => Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

  [Fact]
  public void NoteBrowserPagesThroughCarriedNotes() {
    var first = "Note17, text: Dear friend, previous: False, next: True";
    Do("give 17", "give 18", "open NoteBrowser");
    Shows(first);
    Do("NoteBrowser Next");
    Shows("Note18, text: hidden, previous: True, next: False");
    Do("NoteBrowser Previous");
    Shows(first);
    Do("NoteBrowser Close");
    Shows("NoteBrowser menu on: False");
  }

  [Fact]
  public void PickedUpNoteShowsAloneAndCallsBackOnce() {
    Do("give 17", "give 19", "read 19");
    Shows("Note19, text: Ten past six, previous: False, next: False");
    // Closing after a browse opened with "open" does not count, and the second "read 19" is closed
    // at 441, so notesClosed stays at 1.
    Do("NoteBrowser Close", "open NoteBrowser", "NoteBrowser Close", "read 19");
    Assert.Equal(1, _scene.notesClosed);
    int overridden = 0;
    _scene.browser.OverrideOnClose(() => overridden++);
    Do("NoteBrowser Close");
    Assert.Equal((1, 1), (_scene.notesClosed, overridden));
  }

  [Fact]
  public void LobbySafeShowsEachStatesSprite() {
    foreach (var state in new[] { "Painted", "Open", "Empty", "Normal" }) {
      Do("LobbySafe " + state);
      Shows("safe: " + state);
    }
  }

  [Fact]
  public void ClockLoadsTheStoredTimeAtOnceAndTurnsItsHands() {
    Do("var 5 10", "var 6 6");
    // Zero seconds runs no frames, so the hands must already show 120 and 90 right after LoadTime.
    Assert.True(_scene.Run("Clock LoadTime", 0));
    Shows("clock hands: 120 90", "correct time: True");
    Do("Clock SetMinute 7", "Clock SetHour 11");
    Shows("clock hands: 150 60", "correct time: False");
  }

  [Fact]
  public void CordIsCutThenHoldsTheAfterCutPose() {
    Do("Cord Cut");
    Shows("cord: CORD_CUT_L");
    // Each Do runs one second, making 2 seconds in total. That is past the cut's 1.5-second
    // length, so the track now holds the after-cut pose.
    Do("");
    Shows("cord: CORD_AFTER_CUT_L");
  }

  [Fact]
  public void FloorNoteShowsAfterAFrameThenIdles() {
    // With no frames run, the appear animation is set but the mesh is still off. After one second
    // (60 frames) the mesh is on, and by 2 seconds the 1.5-second appear has given way to idle.
    Assert.True(_scene.Run("FloorNote AnimateAppear", 0));
    Shows("floor note: FLOOR_NOTE_APPEAR, mesh: False");
    Do("");
    Shows("floor note: FLOOR_NOTE_APPEAR, mesh: True");
    Do("");
    Shows("floor note: FLOOR_NOTE_IDLE");
  }

  [Fact]
  public void PauseMenuContinuesSavesAndQuits() {
    var folder = UseSaveFolder();
    Do("open Pause");
    Assert.False(Scene.Named("SaveButton").activeSelf);
    Do("Pause ContinueGame");
    Shows("Pause menu on: False");
    Do("open Pause", "Pause SaveGame");
    Shows("Pause menu on: False");
    Assert.True(File.Exists(Path.Combine(folder, "save0.json")));
    Do("open Pause", "Pause QuitGame");
    Assert.True(_scene.quit);
  }

  [Fact]
  public void TitleScreenStartsOrContinuesTheSavedGame() {
    Do("TitleScreen StartGame");
    Shows("Tutorial menu on: True", "title takes clicks: False");
    UseSaveFolder();
    Do("give 17", "var 5 10", "open Pause", "Pause SaveGame");
    // The new Scene empties the inventory and variables, so item 17 and variable 5=10 can only
    // come back from the saved file.
    _scene = new();
    Do("TitleScreen ContinueGame");
    Shows("items: 17", "variables: 5=10");
  }

  [Fact]
  public void TutorialCloses() {
    Do("open Tutorial", "Tutorial Close");
    Shows("Tutorial menu on: False");
  }

  [Fact]
  public void ClockHidesItsNoteAfterTheTweenWhileAHandPointsAtSix() {
    // 0.2 seconds is 12 frames.
    Assert.True(_scene.Run("Clock SetHour 0", 0.2f));
    Shows("hidden note: True, hotspot: True");
    Do("");
    Shows("hidden note: False, hotspot: False");
    Assert.True(_scene.Run("Clock SetHour 12", 0.2f));
    Do("Clock SetHour 1");
    Shows("hidden note: True, hotspot: True");
    Do("give 19", "Clock SetHour 0", "Clock SetHour 1");
    Shows("hidden note: False, hotspot: False");
  }

  [Fact]
  public void NoteBrowserLoadsOnlyCarriedNotes() {
    Do("open NoteBrowser");
    Shows("note: , text: ,");
    Do("NoteBrowser Close", "give 17", "give 18", "read 19");
    Shows("Note17, text: Dear friend, previous: False, next: False");
  }
}
