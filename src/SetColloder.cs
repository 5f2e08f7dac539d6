/*
 * Editor helpers run from the component's context menu over every BoxCollider2D under this object,
 * its own included. Set gives objects whose name contains "Down" a collider height of 5.36,
 * keeping the width; SetIsTrigger makes gold and item colliders triggers.
 */
using UnityEngine;

public class SetColloder : MonoBehaviour {

    [ContextMenu("Set")]
    public void Set() {
        BoxCollider2D[] boxs = this.gameObject.GetComponentsInChildren<BoxCollider2D>();
        for (int i = 0; i < boxs.Length; i++) {
            if (boxs[i].gameObject.name.Contains("Down")) {
                boxs[i].size = new Vector2(boxs[i].size.x, 5.36f);
            }

        }
    }

    [ContextMenu("SetTrigger")]
    public void SetIsTrigger() {
        BoxCollider2D[] boxs = this.gameObject.GetComponentsInChildren<BoxCollider2D>();
        for (int i = 0; i < boxs.Length; i++) {
            if (boxs[i].gameObject.tag.Equals("Glod") || boxs[i].gameObject.tag.Equals("Item")) {
                boxs[i].isTrigger = true;
            }
        }
    }
}
