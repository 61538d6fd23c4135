// Stand-in for the Spine runtime (Spine, Spine.Unity): animation tracks timed by the lengths the host hands in; no skeleton.
using UnityEngine;

namespace Spine {
  public class TrackEntry {
    internal string animation;
    internal bool loop;
    internal float length, time;
    public event Action<AnimationState, int, int> Complete;

    internal void Advance(AnimationState state, int trackIndex, float delta) {
      int loopsBefore = (int)(time / length);
      time += delta;
      int loops = (int)(time / length);
      if (loops > loopsBefore && (loop || loopsBefore == 0)) Complete?.Invoke(state, trackIndex, loops);
    }

    public override string ToString() => animation;
  }

  public class AnimationState {
    /// <summary>The skeleton's data: each animation's length in seconds.</summary>
    public Dictionary<string, float> data = new();
    readonly Dictionary<int, TrackEntry> _tracks = new();

    public void ClearTracks() => _tracks.Clear();
    public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
      _tracks[trackIndex] = new() { animation = animationName, loop = loop, length = data[animationName] };
    public TrackEntry GetCurrent(int trackIndex) => _tracks.GetValueOrDefault(trackIndex);

    public void Update(float delta) {
      foreach (var (index, entry) in _tracks.ToList()) entry.Advance(this, index, delta);
    }
  }
}

namespace Spine.Unity {
  public class SkeletonAnimation : MonoBehaviour {
    public readonly AnimationState state = new();
    /// <summary>
    /// This only advances the track times and poses no skeleton, unlike Spine's SkeletonAnimation,
    /// which applies its animations to the skeleton.
    /// </summary>
    void Update() => state.Update(Time.deltaTime);
  }
}
