/*
 * Runs a level's lifecycle from events. StartGame builds a fresh copy of the scene prefab with the
 * car frozen, PlayingGame releases the car and starts the music, StopGame pauses or resumes, and
 * WaitGame tears the scene down. While playing, Update maps keys 1 and 2 to the slow-down and
 * speed-up items, and ends the game when the car falls or stops moving. Other components read the
 * state through _State and reach this instance through _Instance.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private LevelState state;
    private static LevelManager instance;

    public GameObject carObj;

    private Rigidbody2D[] carRigibody;

    private GameObject scene;
    private GameObject prefab;
    /// <summary>
    /// 检测小车停留的计时数据
    /// </summary>
    private Vector3 beforePosition;
    private Vector3 currentPosition;
    private float currentTime;
    private float maxTime = 3;

    public LevelState _State
    {
        get { return state; }
    }
    public static LevelManager _Instance
    {
        // Null until Awake has run; no instance is created on demand.
        get { return instance; }
    }
    private void Awake()
    {
        instance = this;
        EventCenterManager._Instance.AddListener(EventType.StartGame, StartGame);
        EventCenterManager._Instance.AddListener(EventType.WaitGame, WaitGame);
        EventCenterManager._Instance.AddListener(EventType.PlayingGame, PlayingGame);
        EventCenterManager._Instance.AddListener<bool>(EventType.StopGame, StopGame);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == LevelState.Playing)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                LevelController.Instance.UseItem(ItemType.ReduceSpeed);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                LevelController.Instance.UseItem(ItemType.AddSpeed);
            }
            currentPosition = carObj.transform.position;
            // Falling to y -6 or below ends the game at once.
            if (carObj.transform.position.y <= -6)
            {
                Debug.Log("结束游戏");
                EndGame();
            }
            else
            {
                //使用时间差检测小车是否停留
                currentTime += Time.deltaTime;
                // Stall check: every maxTime seconds (3) the car's position is compared with the
                // position saved at the start of the window. A squared distance of 0.1 or less,
                // about 0.32 units, ends the game; otherwise a new window starts from here.
                if (currentTime >= maxTime)//达到最大时间还没有移动，结束游戏
                {
                    if ((currentPosition - beforePosition).sqrMagnitude <= 0.1f)
                    {
                        Debug.Log("结束游戏");
                        EndGame();
                    }
                    else
                    {
                        currentTime = 0;
                        beforePosition = carObj.transform.position;
                    }
                }
            }
        }

    }
    private void OnDestroy()
    {
        EventCenterManager._Instance.RemoveListener(EventType.StartGame, StartGame);
        EventCenterManager._Instance.RemoveListener(EventType.WaitGame, WaitGame);
        EventCenterManager._Instance.RemoveListener(EventType.PlayingGame, PlayingGame);
        EventCenterManager._Instance.RemoveListener<bool>(EventType.StopGame, StopGame);
    }
    private void StopGame(bool isStop)
    {
        if (isStop)
        {
            state = LevelState.Stop;
            // A timeScale of 0 freezes physics and every deltaTime-based timer, including the
            // stall check and the car's speed timers.
            Time.timeScale = 0;
        }
        else
        {
            state = LevelState.Playing;
            Time.timeScale = 1;
        }

    }
    private void EndGame()
    {
        // Clears the level's items, shows the end window, stops any speed-up loop and records the
        // player's data in the ranking.
        state = LevelState.End;
        carRigibody = null;
        LevelItemDataProxy._Instance._Data.dic.Clear();
        UIManager._Instance.OpenWindow(WindowName.EndUI, null, UIManager.WindowType.Window);
        AudioManager._Instance.StopAudioEffect("CarBig");
        RankingDataProxy._Instance.AddData(UserDataProxy._Instance.data);

    }

    private void PlayingGame()
    {
        // Restores gravity on the rigidbodies that StartGame zeroed. After EndGame the array is
        // null, so this step is skipped.
        if (carRigibody != null)
        {
            for (int i = 0; i < carRigibody.Length; i++)
            {
                carRigibody[i].gravityScale = 1f;
            }
        }
        AudioManager._Instance.PlayBGM("GameBGM");
        state = LevelState.Playing;
    }

    private void StartGame()
    {
        if (scene != null)
        {
            GameObject.DestroyImmediate(scene);
        }
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("Prefabs/Scene");
        }
        scene = GameObject.Instantiate(prefab, transform);
        carObj = scene.transform.Find("Car").gameObject;
        // Every rigidbody in the car gets zero gravity, so the car hangs in place until
        // PlayingGame. The state is set to Stop, so the stall check and the car's Move stay idle
        // until then.
        carRigibody = carObj.GetComponentsInChildren<Rigidbody2D>();
        if (carRigibody != null)
        {
            for (int i = 0; i < carRigibody.Length; i++)
            {
                carRigibody[i].gravityScale = 0f;
            }
        }
        // The stall window restarts from the car's spawn position.
        beforePosition = carObj.transform.position;
        currentTime = 0;
        state = LevelState.Stop;
        LevelItemDataProxy._Instance._Data.dic.Clear();
        UserDataProxy._Instance.data.Score = 0;
        AudioManager._Instance.StopBGM();
        UIManager._Instance.OpenWindow(WindowName.PlayGameUI, null, UIManager.WindowType.Window);
    }
    private void WaitGame()
    {
        if (scene != null)
        {
            // Destroy is deferred to the end of the frame.
            GameObject.Destroy(scene);
        }
        state = LevelState.Wait;
        UIManager._Instance.CloseWindow(WindowName.PlayGameUI, null);
    }


    public enum LevelState
    {
        Wait,
        Playing,
        End,
        Stop
    }
}
