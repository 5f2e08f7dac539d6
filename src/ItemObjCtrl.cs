/*
 * Carries the ItemData for a scene object; the class holds only that field.
 */
using UnityEngine;

public class ItemObjCtrl : MonoBehaviour {

    public ItemData data;

}
