/*
 * Keeps the camera trailing the car during play. It learns about the car through the GetCar event
 * and places itself in LateUpdate, after the car has moved that frame. On StartGame it resets to a
 * fixed start pose.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public float xMinValue;
    private GameObject car;
    private float scrol;//滚动值
    private float xtarget;
    private float xcurrent;
    private float ztarget;
    //缩放的最大最小值
    public float minDistance = 5f;
    public float maxDistance = 15f;
    public float xOffset = 5f;

    //参数
    private float scrolSpeed = 60f;//缩放速度


    private void Awake()
    {
        EventCenterManager._Instance.AddListener(EventType.StartGame, StartGame);
        EventCenterManager._Instance.AddListener<GameObject>(EventType.GetCar, GetCar);
    }
    private void OnDestroy()
    {
        EventCenterManager._Instance.RemoveListener<GameObject>(EventType.GetCar, GetCar);
        EventCenterManager._Instance.RemoveListener(EventType.StartGame, StartGame);
    }
    private void LateUpdate()
    {//摄像机跟随小车

        if (null == car)
        {
            return;
        }
        if (LevelManager._Instance._State == LevelManager.LevelState.Playing)//开始游戏才可以摄像头拉伸
        {

            scrol = Input.GetAxis("Mouse ScrollWheel");//这个左右旋转鼠标滑轮获取到的是负或者正值
            scrol = 0f;
            ztarget = this.transform.position.z + scrol * scrolSpeed * Time.deltaTime;

            // Holds z between -maxDistance and -minDistance. With the defaults 5 and 15, a target
            // of -20 becomes -15 and a target of -3 becomes -5.
            if (ztarget > -minDistance)
            {
                ztarget = -minDistance;
            }
            else if (ztarget < -maxDistance)
            {
                ztarget = -maxDistance;
            }

            xtarget = car.transform.position.x + xOffset;
            // Keeps the camera from moving left of xMinValue, however far left the car goes.
            xtarget = xtarget < xMinValue ? xMinValue : xtarget;

            this.transform.position = new Vector3(xtarget, this.transform.position.y, ztarget);

            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -this.transform.position.z));
            // Derives the offset from the visible half-width at this depth. Since the camera sits
            // at car x plus xOffset, the left edge of the view ends up 3 units left of the car on
            // the next frame. For example, a half-width of 9 gives an xOffset of 6.
            xOffset = -(pos.x - this.transform.position.x) - 3f;

        }


    }

    private void StartGame()
    {
        this.transform.position = new Vector3(0, 1, -10);
    }
    private void GetCar(GameObject obj)
    {
        // Also receives null when the car is destroyed, and the early return in LateUpdate then
        // stops following.
        car = obj;
    }
}
