/*
 * Drives the player's car. While the level is playing, both wheel motors spin at a speed that
 * grows with play time and is scaled by the active speed item, and the horizontal axis tilts the
 * body. Speed items arrive through the SetSpeed event, and a timed SpeedUp or SpeedDown state
 * returns to Normal by itself. Triggers collect coins and items. The car announces itself with
 * GetCar on Start and announces null when destroyed.
 */
using UnityEngine;

public class CarCtrl : MonoBehaviour
{
    /// <summary>
    /// 小车状态
    /// </summary>
    public enum CarState
    {
        Normal,
        SpeedUp,
        SpeedDown
    }
    public CarState state;

    public WheelJoint2D leftWhell, rightWhell;
    public Rigidbody2D rigi;
    public GameObject fire;

    public float speed = 10f;//初速度
    public float acceleration = 10f;//加速度

    private float currentSpeed;//当前速度
    public float phSpeed = 30;//手动旋转小车的速度
    private float timeCount;//时间计数器

    private float speedMultiple;//速度倍数
    private float moveSpeed;
    private float maxStateTime;//状态持续时间
    private float stateTimeCount;//状态持续计时器

    private PhysicsMaterial2D normalMat;//物理材质
    private PhysicsMaterial2D speedUpMat;
    private CircleCollider2D leftCollider;
    private CircleCollider2D rightCollider;

    //左右轮子的马达
    private JointMotor2D jmL, jmR;
    private void Awake()
    {
        normalMat = Resources.Load<PhysicsMaterial2D>("Physics/CarNormal");
        speedUpMat = Resources.Load<PhysicsMaterial2D>("Physics/CarSpeedUp");
        leftCollider = leftWhell.GetComponent<CircleCollider2D>();
        rightCollider = rightWhell.GetComponent<CircleCollider2D>();
    }
    // Use this for initialization
    void Start()
    {
        // Center of mass for normal driving. Speed-up lowers it to y 0.2, and the Normal and
        // SpeedDown states restore this value.
        rigi.centerOfMass = new Vector2(0.5f, 0.6f);
        currentSpeed = speed;
        EventCenterManager._Instance.SendMessage<GameObject>(EventType.GetCar, this.gameObject);
        EventCenterManager._Instance.AddListener<float, float>(EventType.SetSpeed, SetSpeed);
        // JointMotor2D is a struct, so these fields are copies. Move edits them and then writes
        // them back to the joints.
        jmL = leftWhell.motor;
        jmR = rightWhell.motor;
    }

    // Update is called once per frame
    void Update()
    {
        if (LevelManager._Instance._State == LevelManager.LevelState.Playing)
        {
            Move();
        }
        else if (LevelManager._Instance._State == LevelManager.LevelState.End)
        {
        }
    }
    private void OnDestroy()
    {
        AudioManager._Instance.StopAudioEffect("CarBig");
        EventCenterManager._Instance.RemoveListener<float, float>(EventType.SetSpeed, SetSpeed);
        EventCenterManager._Instance.SendMessage<GameObject>(EventType.GetCar, null);
    }
    /// <summary>
    /// 设置速度状态
    /// </summary>
    /// <param name="multiple"></param>
    /// <param name="time"></param>
    private void SetSpeed(float multiple, float time)
    {
        // A multiple above 1 starts a speed-up, below 1 a slow-down, and exactly 1 a reset. Each
        // timed state restarts its timer, so a second item replaces the time left on the first.
        if (multiple > 1f)
        {//加速
            rigi.gravityScale = 2f;
            rigi.centerOfMass = new Vector2(0.5f, 0.2f);
            // This looping sound is stopped by name when the car returns to normal, in OnDestroy
            // and in EndGame; a speed-up that is already on keeps its one sound.
            if (state != CarState.SpeedUp) AudioManager._Instance.PlayAudioEffect("CarBig",true);
            state = CarState.SpeedUp;
            stateTimeCount = 0;
            maxStateTime = time;
            speedMultiple = multiple;
        }
        else if (multiple < 1f)
        {//减速
            state = CarState.SpeedDown;
            stateTimeCount = 0;
            maxStateTime = time;
            speedMultiple = multiple;
        }
        else
        {//复位

            state = CarState.Normal;
            stateTimeCount = 0;
            maxStateTime = 0;
        }

        // Normal and SpeedDown share plain physics: gravity 1, the normal wheel material, no fire,
        // and the looping engine sound stopped.
        if (state == CarState.Normal || state == CarState.SpeedDown)
        {
            rigi.gravityScale = 1f;
            rigi.centerOfMass = new Vector2(0.5f, 0.6f);
            fire.SetActive(false);
            leftCollider.sharedMaterial = normalMat;
            rightCollider.sharedMaterial = normalMat;
            AudioManager._Instance.StopAudioEffect("CarBig");
        }
        else
        {
            fire.SetActive(true);
            leftCollider.sharedMaterial = speedUpMat;
            rightCollider.sharedMaterial = speedUpMat;
        }
    }
    /// <summary>
    /// 移动车
    /// </summary>
    private void Move()
    {
        float h = Input.GetAxis("Horizontal");//拿到输入
        timeCount += Time.deltaTime;//时间
        // Speed grows linearly with time spent playing. With speed 10 and acceleration 10,
        // currentSpeed is 30 after 2 s, and a 2x speed-up then drives the motors at 60.
        currentSpeed = speed + acceleration * timeCount;

        if (state == CarState.SpeedUp || state == CarState.SpeedDown)
        {
            moveSpeed = currentSpeed * speedMultiple;
            stateTimeCount += Time.deltaTime;
            if (stateTimeCount >= maxStateTime)
            {//当状态时间达到上限是复位
                // SetSpeed with 1 takes the reset branch and restores normal physics.
                SetSpeed(1, 0);
            }
        }
        else if (state == CarState.Normal)
        {//普通状态
            moveSpeed = currentSpeed;
        }
        //左右轮设置速度
        jmL.motorSpeed = moveSpeed;
        jmR.motorSpeed = moveSpeed;
        // Assigning the edited copies back is what actually applies the new speed to the joints.
        leftWhell.motor = jmL;
        rightWhell.motor = jmR;

        //手动转车
        if (Vector3.Dot(this.transform.right, Vector3.right) >= 0.7f)
        {
            this.transform.Rotate(-h * Vector3.forward * phSpeed * Time.deltaTime);
        }
    }
    //吃到金币
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Glod"))
        {
            // Coins are hidden rather than destroyed and add 100 points.
            coll.gameObject.SetActive(false);
            UserDataProxy._Instance.AddScore(100);
            AudioManager._Instance.PlayAudioEffect("Glod");
        }
        else if (coll.gameObject.CompareTag("Item"))
        {
            ItemObjCtrl ctrl = coll.gameObject.GetComponent<ItemObjCtrl>();
            // The item's ItemData goes to the level controller, which adds it to the level's item
            // store.
            LevelController.Instance.ReceiveItem(ctrl.data);
            coll.gameObject.SetActive(false);
            AudioManager._Instance.PlayAudioEffect("Glod");
        }
    }
}
