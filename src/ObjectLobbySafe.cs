/*
 * Switches the safe's SpriteRenderer among four serialized sprites: normal, painted, open and
 * empty. Each private setter looks up the renderer again on every call.
 */
using UnityEngine;

public class ObjectLobbySafe : MonoBehaviour {
  [SerializeField]
  Sprite _normal;
  [SerializeField]
  Sprite _painted;
  [SerializeField]
  Sprite _open;
  [SerializeField]
  Sprite _empty;

  private void Normal() {
    GetComponent<SpriteRenderer>().sprite = _normal;
  }

  private void Painted() {
    GetComponent<SpriteRenderer>().sprite = _painted;
  }

  private void Open() {
    GetComponent<SpriteRenderer>().sprite = _open;
  }

  private void Empty() {
    GetComponent<SpriteRenderer>().sprite = _empty;
  }
}
