/*
 * Sets every listed wall part to brick or steel from isInvulnarable, at Start and on each SetState
 * call.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

    public bool isInvulnarable;
    public System.Collections.Generic.List<WallTrigger> parts = new();

    // Use this for initialization
    void Start() {
        SetState(isInvulnarable);
    }

    /// <summary>
    /// Stores the state and pushes it to each part in parts.
    /// </summary>
    public void SetState(bool isInvulnarable) {
        this.isInvulnarable = isInvulnarable;
        SelectSpriteBasedOnState(this.isInvulnarable);
    }

    private void SelectSpriteBasedOnState(bool isInvulnarable) {
        foreach (WallTrigger w in parts)
        {
            w.ChangeState(isInvulnarable);
        }
    }
}
