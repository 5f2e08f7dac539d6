/*
 * Animates the menu car. Each frame both wheels turn, and two road pieces scroll left at speed *
 * offset units per second. Once a piece has moved a full width off to the left, it jumps to just
 * behind the other, so the road loops.
 */
using UnityEngine;

public class MainCarCtrl : MonoBehaviour {

    public Transform leftWhell;
    public Transform rightWhell;
    public Transform road1;
    public Transform road2;
    private RectTransform roadR1;
    private RectTransform roadR2;
    public float speed = 10;
    public float offset = 1;
	// Use this for initialization
	void Start () {
        roadR1 = road1 as RectTransform;
        roadR2 = road2 as RectTransform;
	}
	
	// Update is called once per frame
	void Update () {
        // A negative angle about z turns the wheels clockwise at speed degrees per second.
        leftWhell.Rotate(Vector3.forward, -speed * Time.deltaTime);
        rightWhell.Rotate(Vector3.forward, -speed * Time.deltaTime);

        road1.Translate(Vector3.right * -speed *offset* Time.deltaTime);
        road2.Translate(Vector3.right * -speed * offset * Time.deltaTime);

        // E.g. with width 800, once road1's x passes below -800 it is placed at road2's x + 800.
        if(roadR1.anchoredPosition.x<-roadR1.sizeDelta.x) {
            roadR1.anchoredPosition = new Vector2(roadR2.anchoredPosition.x+roadR1.sizeDelta.x, roadR1.anchoredPosition.y);
        }
        if(roadR2.anchoredPosition.x < -roadR2.sizeDelta.x) {
            roadR2.anchoredPosition = new Vector2(roadR1.anchoredPosition.x+ roadR2.sizeDelta.x, roadR2.anchoredPosition.y);
        }
	}
}
