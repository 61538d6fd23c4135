// Plays the engine's part: one scene of the game's objects, driven by typed lines.
using System.Collections;
using System.Reflection;
using AC;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

var scene = new Scene();
List<string> shown = [];
// The loop starts from an empty line, so the scene's first state prints before any input. It ends
// when input runs out or Application.Quit sets quit.
for (var line = ""; line != null && !scene.quit; line = Console.ReadLine()) {
  scene.Run(line);
  var state = scene.State();
  // Only lines that differ from the last printed state are written, so each command shows just
  // what it changed.
  state.Except(shown).ToList().ForEach(Console.WriteLine);
  shown = state;
}

/// <summary>
/// Builds one scene of the game's objects in the static object and menu lists, then drives it
/// through Run and reads it back through State.
/// </summary>
public class Scene {
  public bool quit;
  public int notesClosed;
  public NoteBrowser browser;
  Image _image;
  Text _text;
  Button _next, _previous, _close;
  SpriteRenderer _hiddenNote, _safe;
  ObjectWorkspaceClock _clock;

  public Scene() {
    // These static lists outlive any one Scene, so each new Scene empties them before building.
    // Time.time and Application.persistentDataPath are not reset.
    GameObject.all.Clear();
    PlayerMenus.menus.Clear();
    LocalVariables.values.Clear();
    KickStarter.runtimeInventory.items.Clear();
    Application.quitting += () => quit = true;

    // The action list given as _startGame turns on the Tutorial menu when it is run.
    Set(Add<CanvasGroup>("TitleScreen").gameObject.AddComponent<TitleScreen>(), "_startGame",
      new ActionListAsset { actions = { () => PlayerMenus.GetMenuWithName("Tutorial").TurnOn() } });
    Set(AddMenu<PauseMenu>("Pause"), "_saveButton", Add<Button>("SaveButton"));
    AddMenu<TutorialMenu>("Tutorial");
    browser = AddMenu<NoteBrowser>("NoteBrowser");
    Set(browser, "_noteSpriteElement", _image = Add<Image>("NoteImage"));
    Set(browser, "_noteTextElement", _text = Add<Text>("NoteText"));
    Set(browser, "_nextButton", _next = Add<Button>("Next"));
    Set(browser, "_previousButton", _previous = Add<Button>("Previous"));
    Set(browser, "_closeButton", _close = Add<Button>("Close"));
    // Note is a private nested type of NoteBrowser, so the List<Note> and its entries are built
    // and filled by reflection.
    var noteType = typeof(NoteBrowser).GetNestedType("Note", BindingFlags.NonPublic);
    var notes = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(noteType));
    foreach (var (id, text) in new[] { (17, "Dear friend"), (18, null), (ObjectWorkspaceClock.UNDARK_NOTE_ID, "Ten past six") }) {
      var note = Activator.CreateInstance(noteType);
      Set(note, "invID", id);
      Set(note, "image", new Sprite { name = "Note" + id });
      Set(note, "text", text);
      Set(note, "type", Enum.Parse(noteType.GetNestedType("NoteType"), text == null ? "Image" : "Letter"));
      notes.Add(note);
    }
    Set(browser, "_notes", notes);

    _clock = Add<ObjectWorkspaceClock>("Clock");
    // The hands are objects of their own, so Angle can read their rotations by name.
    Set(_clock, "_hourHand", new GameObject("HourHand") { tag = "ClockHourHand" }.transform);
    Set(_clock, "_minuteHand", new GameObject("MinuteHand") { tag = "ClockMinuteHand" }.transform);
    Set(_clock, "_hiddenNote", _hiddenNote = Add<SpriteRenderer>("HiddenNote"));
    // The Hotspot sits on the hidden note's object, so State reads it through _hiddenNote.
    Set(_clock, "_noteHotspot", _hiddenNote.gameObject.AddComponent<Hotspot>());
    var safe = Add<ObjectLobbySafe>("LobbySafe");
    _safe = safe.gameObject.AddComponent<SpriteRenderer>();
    // This fills the fields _normal, _painted, _open and _empty with sprites named after each
    // state, so the "safe:" line names the sprite being shown.
    foreach (var sprite in new[] { "Normal", "Painted", "Open", "Empty" }) Set(safe, "_" + sprite.ToLower(), new Sprite { name = sprite });
    // These are animation lengths in seconds: the cut takes 1.5 and the after-cut pose 1.
    // SetAnimation reads this map, so a name missing from it throws.
    Add<ObjectWorkspaceCord>("Cord").gameObject.AddComponent<SkeletonAnimation>().state.data = new() { ["CORD_CUT_L"] = 1.5f, ["CORD_AFTER_CUT_L"] = 1 };
    var floorNote = Add<ObjectWorkspaceFloorNote>("FloorNote").gameObject;
    floorNote.AddComponent<SkeletonAnimation>().state.data = new() { ["FLOOR_NOTE_APPEAR"] = 1.5f, ["FLOOR_NOTE_IDLE"] = 1 };
    floorNote.AddComponent<MeshRenderer>().enabled = false;
  }

  /// <summary>
  /// GetField finds public and private instance fields by name. A misspelt name gives null, and the
  /// call then throws a NullReferenceException.
  /// </summary>
  static void Set(object target, string field, object value) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

  static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

  /// <summary>
  /// The menu's object starts inactive, and its title is the key that GetMenuWithName looks up.
  /// </summary>
  static T AddMenu<T>(string title) where T : Component, new() {
    var canvas = Add<T>(title);
    canvas.gameObject.SetActive(false);
    PlayerMenus.menus.Add(new Menu { title = title, canvas = canvas.gameObject });
    return canvas;
  }

  /// <summary>
  /// Unlike GameObject.Find, this also finds inactive objects.
  /// </summary>
  public static GameObject Named(string name) => GameObject.all.Find(g => g.name == name);

  /// <summary>Follows a typed line, then runs the seconds of frames; false where it can't follow the line.</summary>
  public bool Run(string line, float seconds = 1) {
    // A line is either a command (give id, var id value, open menu, read id) or "object method
    // [argument]". For example, "Clock SetHour 11" sends 11 to SetHour, "Pause SaveGame" sends
    // null, and an empty line only runs frames.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try {
      switch (words.FirstOrDefault()) {
        case null: break;
        case "give": KickStarter.runtimeInventory.Add(int.Parse(words[1])); break;
        case "var": LocalVariables.SetIntegerValue(int.Parse(words[1]), int.Parse(words[2])); break;
        case "open": PlayerMenus.GetMenuWithName(words[1]).TurnOn(); break;
        case "read":
          PlayerMenus.GetMenuWithName("NoteBrowser").TurnOn();
          browser.LoadNewNote(int.Parse(words[1]), () => Console.WriteLine($"note closed {++notesClosed}"));
          break;
        default:
          (GameObject.Find(words[0]) ?? throw new ArgumentException("no object " + words[0]))
            .SendMessage(words[1], words.Length < 3 ? null : bool.TryParse(words[2], out var flag) ? flag : int.Parse(words[2]));
          break;
      }
      return true;
    } catch (Exception e) {
      // Methods called through SendMessage run by reflection, which wraps their exceptions, so the
      // inner message is the one printed.
      Console.WriteLine($"can't follow '{line}': {(e.InnerException ?? e).Message}");
      return false;
    } finally {
      // Frames run even when the line failed. The default of 1 second is 60 frames, and 0 runs
      // none.
      Time.Run(seconds);
    }
  }

  /// <summary>
  /// Each string is one fact about the scene; the loop at 12 prints only the ones that changed.
  /// </summary>
  public List<string> State() => [
    .. PlayerMenus.menus.Select(m => $"{m.title} menu on: {m.IsOn()}"),
    $"title takes clicks: {Named("TitleScreen").GetComponent<CanvasGroup>().interactable}",
    $"note: {_image.sprite?.name}, text: {(_text.gameObject.activeSelf ? _text.text : "hidden")}, "
      + $"previous: {_previous.gameObject.activeSelf}, next: {_next.gameObject.activeSelf}, close: {_close.interactable}",
    $"clock hands: {Angle("HourHand")} {Angle("MinuteHand")}, hidden note: {_hiddenNote.enabled}, "
      + $"hotspot: {_hiddenNote.GetComponent<Hotspot>().IsOn()}, correct time: {_clock.IsCorrectTime()}",
    $"safe: {_safe.sprite?.name}",
    $"cord: {Animation("Cord")}",
    $"floor note: {Animation("FloorNote")}, mesh: {Named("FloorNote").GetComponent<MeshRenderer>().enabled}",
    $"items: {string.Join(" ", KickStarter.runtimeInventory.items.Select(i => i.id))}",
    $"variables: {string.Join(" ", LocalVariables.values.Select(v => $"{v.Key}={v.Value}"))}"
  ];

  /// <summary>
  /// The z angle is printed in whole degrees.
  /// </summary>
  static string Angle(string hand) => Named(hand).transform.rotation.eulerAngles.z.ToString("0");
  /// <summary>
  /// This is track 0's current entry, printed through its ToString as the animation name, or empty
  /// when the track has none.
  /// </summary>
  static object Animation(string name) => Named(name).GetComponent<SkeletonAnimation>().state.GetCurrent(0);
}
