/*
 * Plays the cord's one-shot "CORD_CUT_L" animation on track 0. When it completes, the handler
 * switches to the non-looping after-cut pose. Tracks are cleared both times so no earlier
 * animation remains on them.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ObjectWorkspaceCord : MonoBehaviour {
  private void Cut() {
    SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
    anim.state.ClearTracks();
    TrackEntry entry = anim.state.SetAnimation(0, "CORD_CUT_L", false);
    entry.Complete += ObjectWorkspaceCord_Complete;
  }

  void ObjectWorkspaceCord_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
    HasBeenCut();
  }

  private void HasBeenCut() {
    SkeletonAnimation anim = GetComponent<SkeletonAnimation>();
    anim.state.ClearTracks();
    anim.state.SetAnimation(0, "CORD_AFTER_CUT_L", false);
  }
}
