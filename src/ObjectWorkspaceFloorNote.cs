/*
 * Coroutine that starts the appear animation, enables the mesh renderer one frame later, waits for
 * the Complete event to set _isDone, and then loops the idle animation.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections;

public class ObjectWorkspaceFloorNote : MonoBehaviour {
  private bool _isDone;

  IEnumerator AnimateAppear() {

    SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
    // Reset so a repeated run waits for its own completion, not an earlier one.
    _isDone = false;
    anim.state.ClearTracks();
    TrackEntry entry = anim.state.SetAnimation(0, "FLOOR_NOTE_APPEAR", false);
    entry.Complete += ObjectWorkspaceFloorNote_Complete;
    yield return null;
    GetComponent<MeshRenderer>().enabled = true;

    while (!_isDone) {
      yield return null;
    }
    anim.state.SetAnimation(0, "FLOOR_NOTE_IDLE", true);
  }

  void ObjectWorkspaceFloorNote_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
    _isDone = true;
  }
}
