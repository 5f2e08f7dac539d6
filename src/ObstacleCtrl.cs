/*
 * One obstacle group that recycles itself. Once the car is more than 85 units past it, it asks for
 * a new group 170 units ahead, hands itself back through AddObstacle and deactivates. SetActive
 * later places it and re-enables its pickups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleCtrl : MonoBehaviour {

    public List<GameObject> items;
    public GameObject car;
    
    private void Awake() {
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < trans.Length; i++) {
            // Gold and item children are collected once, so pickups hidden during one pass can be
            // shown again on the next.
            if (trans[i].gameObject.tag.Equals("Glod") || trans[i].gameObject.tag.Equals("Item")) {
                items.Add(trans[i].gameObject);
            }
        }
    }
    private void Update() {
        if (car != null) {
            // E.g. a group at x = 85 retires when the car passes 170, and the new group goes to x
            // = 255.
            if (car.transform.position.x - this.transform.position.x > 85) {
                EventCenterManager._Instance.SendMessage<Vector3>(EventType.InstanceObstacle, new Vector3(this.transform.position.x + 170, 0));
                EventCenterManager._Instance.SendMessage<ObstacleCtrl>(EventType.AddObstacle, this);
                this.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 激活并设置位置
    /// </summary>
    /// <param name="position"></param>
    public void SetActive(Vector3 position) {
        this.transform.position = position;
        for (int i = 0; i < items.Count; i++) {
            // Reactivates every collected pickup, including those taken the last time this group
            // was used.
            items[i].SetActive(true);
        }
    }
}
