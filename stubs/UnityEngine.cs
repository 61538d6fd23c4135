// Stand-in for Unity (UnityEngine, UnityEngine.UI): objects, components and a frame loop the host runs; no rendering.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
  public class SerializeField : Attribute {}
  public class Multiline : Attribute {}

  public class Object { public string name; }
  public class Sprite : Object {}
  public class Font : Object {}
  public struct Color { public float r, g, b, a; public static Color black => new() { a = 1 }; }
  public struct Vector3 { public float x, y, z; }
  public struct Quaternion {
    public Vector3 eulerAngles;
    public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new() { x = x, y = y, z = (z % 360 + 360) % 360 } };
  }

  public class GameObject : Object {
    /// <summary>The scene's objects; the host clears it to load a new scene.</summary>
    public static readonly List<GameObject> all = new();
    readonly List<Component> _components = new();
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name) {
      this.name = name;
      all.Add(this);
      transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new() {
      var component = new T { gameObject = this };
      _components.Add(component);
      return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
    internal List<MonoBehaviour> Behaviours => _components.OfType<MonoBehaviour>().ToList();

    public void SetActive(bool value) {
      bool enabling = value && !activeSelf;
      activeSelf = value;
      // Only activation calls OnEnable; deactivating calls nothing, whereas Unity calls OnDisable.
      if (enabling) Behaviours.ForEach(b => b.Call("OnEnable"));
    }

    public void SendMessage(string methodName, object value = null) {
      bool received = false;
      foreach (var behaviour in Behaviours) received |= behaviour.Call(methodName, value);
      // A message with no receiver throws here, where Unity logs an error instead.
      if (!received) throw new MissingMethodException($"SendMessage {methodName} has no receiver");
    }

    public static GameObject Find(string name) => all.Find(g => g.activeSelf && g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.activeSelf && g.tag == tag);
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }
  public class Transform : Component { public Quaternion rotation; }
  public class Behaviour : Component { public bool enabled = true; }
  public class Renderer : Behaviour {}
  public class SpriteRenderer : Renderer { public Sprite sprite; }
  public class MeshRenderer : Renderer {}
  public class CanvasGroup : Behaviour { public bool interactable = true; }

  public class MonoBehaviour : Behaviour {
    internal bool started;
    readonly List<IEnumerator> _coroutines = new();
    readonly List<(float time, string method)> _invokes = new();

    public void Invoke(string methodName, float time) => _invokes.Add((Time.time + time, methodName));
    public void CancelInvoke() => _invokes.Clear();
    public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) _coroutines.Add(routine); }

    internal bool Call(string methodName, object value = null) {
      var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (method == null) return false;
      if (method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine) StartCoroutine(routine);
      return true;
    }

    internal void Step() {
      // Each yield waits exactly one frame whatever it yields, where Unity honours waits such as
      // WaitForSeconds.
      foreach (var routine in _coroutines.ToList()) if (!routine.MoveNext()) _coroutines.Remove(routine);
      foreach (var due in _invokes.Where(i => i.time <= Time.time).ToList()) {
        _invokes.Remove(due);
        Call(due.method);
      }
    }
  }

  public static class Time {
    public static float time { get; private set; }
    public static float deltaTime => 1 / 60f;

    /// <summary>Host call: runs frames for the given seconds, 60 a second.</summary>
    public static void Run(float seconds) {
      for (int frame = 0; frame < Math.Round(seconds * 60); frame++) {
        time += deltaTime;
        var live = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.Behaviours).Where(b => b.enabled).ToList();
        foreach (var behaviour in live) {
          if (!behaviour.started) {
            behaviour.started = true;
            behaviour.Call("Start");
          }
          behaviour.Call("Update");
        }
        live.ForEach(b => b.Step());
      }
    }
  }

  public static class Application {
    public static event Action quitting;
    public static string persistentDataPath = Path.GetTempPath();
    /// <summary>
    /// This only raises quitting and never ends the process, unlike Unity's Application.Quit in a
    /// built player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
  }
}

namespace UnityEngine.UI {
  public class Selectable : Behaviour { public bool interactable = true; }
  public class Button : Selectable {}
  public class Image : Behaviour { public Sprite sprite; public void SetNativeSize() {} }
  public class Text : Behaviour { public string text; public Font font; public int fontSize; public Color color; }
}
