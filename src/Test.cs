/*
 * Tries out delegates and events. Start adds Test11 to a delegate and an event and invokes both.
 * Update sends SetSpeed with a pair of floats when Space or A is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class Test : MonoBehaviour {

    public delegate void Del();

    public event Del e1;

    public Del del;

    public D<float> d1;

    private NavMeshAgent agent;
    private void Test111(int d) {

    }

    private void Test11() {

    }
    // Use this for initialization
    void Start() {
        del += Test11;
        e1 += Test11;
        // Both have a subscriber by now, so invoking them does not hit null.
        del();
        e1();
        ushort a = ushort.MaxValue;
        byte[] bytes = System.BitConverter.GetBytes(a);
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            // Space and A send different float pairs, and the else-if means at most one is sent
            // per frame.
            EventCenterManager._Instance.SendMessage<float, float>(EventType.SetSpeed, 3.0f, 4.0f);
        }
        else if (Input.GetKeyDown(KeyCode.A)) {
            EventCenterManager._Instance.SendMessage<float, float>(EventType.SetSpeed, 0.5f, 3.0f);
        }
    }
    public delegate void D<T>(T t);


}
