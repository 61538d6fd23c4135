// Stand-in for LeanTween: linear z-rotation tweens, stepped each frame by LeanTween's own hidden GameObject.
using UnityEngine;

public enum LeanTweenType { easeOutSine }

public class LTDescr {
  internal GameObject target;
  internal float from, to, time, elapsed;
  /// <summary>
  /// The ease is ignored and the tween stays linear, unlike LeanTween, which applies the easing
  /// curve.
  /// </summary>
  public LTDescr setEase(LeanTweenType ease) => this;
}

public class LeanTween : MonoBehaviour {
  readonly List<LTDescr> _tweens = new();

  public static LTDescr rotateZ(GameObject gameObject, float to, float time) {
    var tween = new LTDescr { target = gameObject, from = gameObject.transform.rotation.eulerAngles.z, to = to, time = time };
    (GameObject.Find("LeanTween")?.GetComponent<LeanTween>() ?? new GameObject("LeanTween").AddComponent<LeanTween>())._tweens.Add(tween);
    return tween;
  }

  void Update() {
    foreach (var tween in _tweens.ToList()) {
      tween.elapsed += Time.deltaTime;
      bool done = tween.elapsed >= tween.time;
      var angles = tween.target.transform.rotation.eulerAngles;
      tween.target.transform.rotation = Quaternion.Euler(angles.x, angles.y, done ? tween.to : tween.from + (tween.to - tween.from) * tween.elapsed / tween.time);
      if (done) _tweens.Remove(tween);
    }
  }
}
