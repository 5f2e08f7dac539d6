/*
 * Keeps two background tiles under the car by snapping them to whole multiples of offset along x.
 * While the level is Playing, Update calls Check every checkTime seconds. Check maps the car's x
 * to a segment index, then places bg1 on that segment and bg2 on the next, so the pair covers the
 * car's segment and the one ahead.
 */
using UnityEngine;

public class BgCtrl : MonoBehaviour {

    public GameObject bg1;
    public GameObject bg2;
    public GameObject car;
    public float offset = 82.5f;
    public float checkTime = 0.2f;
    public int bg1CurrentIndex = 0;//bg1所在的位置
    public int bg2CurrentIndex = 0;//bg2所在的位置

    private float timeCount = 0;//计时
    /// <summary>
    /// Lets Check multiply instead of divide; it is computed once in Start, so a later change to
    /// offset is not picked up.
    /// </summary>
    private float offsetFraction;//偏移量的倒数
    int temp1Index = 0;//计算 用
    int temp2Index = 0;//计算 用

    private void Start() {
        offsetFraction = 1.0f / offset;

        // Start only records the indices; the tiles keep their scene positions until the car
        // enters another segment. The cast truncates toward zero, e.g. x = 200 with offset 82.5
        // gives 2.42, so index 2.
        bg1CurrentIndex = (int)(car.transform.position.x * offsetFraction);
        bg2CurrentIndex = bg1CurrentIndex + 1;
    }

    private void Update() {
        if (LevelManager._Instance._State == LevelManager.LevelState.Playing) {
            timeCount += Time.deltaTime;
            if (timeCount >= checkTime) {
                Check();
                timeCount = 0;
            }
        }
    }

    /// <summary>
    /// 检测背景
    /// </summary>
    private void Check() {
        temp1Index = (int)(car.transform.position.x * offsetFraction);
        temp2Index = temp1Index + 1;
        // A tile moves only when its index changes; with index 2, bg1 goes to x = 165 and bg2 to x
        // = 247.5, both keeping y and z.
        if (temp1Index != bg1CurrentIndex) {
            bg1CurrentIndex = temp1Index;
            bg1.transform.position = new Vector3(bg1CurrentIndex * offset, bg1.transform.position.y, bg1.transform.position.z);
        }
        if (temp2Index != bg2CurrentIndex) {
            bg2CurrentIndex = temp2Index;
            bg2.transform.position = new Vector3(bg2CurrentIndex * offset, bg2.transform.position.y, bg2.transform.position.z);
        }
    }
}
