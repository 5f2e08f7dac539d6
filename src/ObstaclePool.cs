/*
 * Spawns and recycles obstacle groups. Start places the first two at x = 0 and 85. After that,
 * ObstacleCtrl events drive the pool: InstanceObstacle requests a group at a position, and
 * AddObstacle returns a retired one. Groups are keyed by name; a request reuses a pooled instance
 * of that name if there is one, else loads the prefab from Resources. Listeners are added in Awake
 * and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclePool : MonoBehaviour {
    public GameObject obstacleParent;
    public GameObject car;
    public int min;
    public int max;
    /// <summary>
    /// Only the very first call uses group0; the second group placed by Start is already random.
    /// </summary>
    private bool isFirst = true;

    private string group = "group";
    Dictionary<string, List<ObstacleCtrl>> pool = new Dictionary<string, List<ObstacleCtrl>>();

    private void Awake() {
        EventCenterManager._Instance.AddListener<Vector3>(EventType.InstanceObstacle, InstanceObstacleCtrl);
        EventCenterManager._Instance.AddListener<ObstacleCtrl>(EventType.AddObstacle, AddObstaclePool);
    }

    private void Start() {
        InstanceObstacleCtrl(new Vector3(0, 0, 0));
        InstanceObstacleCtrl(new Vector3(85, 0, 0));
    }

    private void OnDestroy() {
        EventCenterManager._Instance.RemoveListener<Vector3>(EventType.InstanceObstacle, InstanceObstacleCtrl);
        EventCenterManager._Instance.RemoveListener<ObstacleCtrl>(EventType.AddObstacle, AddObstaclePool);
    }

    /// <summary>
    /// 实例化一个障碍物
    /// </summary>
    /// <param name="position"></param>
    public void InstanceObstacleCtrl(Vector3 position) {
        Debug.Log("实例化： " + position);
        ObstacleCtrl obstacleCtrl = null;
        string name = string.Empty;
        if(isFirst) {
            name = group + 0;
        }
        else {
            // The integer Random.Range excludes max, so names run from group+min to group+(max-1).
            name = group + Random.Range(min, max);
        }
        if (!GetObstacle(name, out obstacleCtrl)) {

            obstacleCtrl = LoadObstacle(name);
            // Only fresh instances need car set; pooled ones keep it from when they were loaded.
            obstacleCtrl.car = car;
        }
        obstacleCtrl.gameObject.SetActive(true);
        obstacleCtrl.SetActive(position);
        isFirst = false;
    }

    private ObstacleCtrl LoadObstacle(string name) {
        GameObject tempObj = Resources.Load<GameObject>("Prefabs/Group/" + name);

        GameObject obj = GameObject.Instantiate<GameObject>(tempObj, obstacleParent.transform);
        // Renamed to the prefab name, dropping Unity's "(Clone)" suffix, so AddObstaclePool files
        // it under the same key GetObstacle looks up.
        obj.name = name;

        return obj.GetComponent<ObstacleCtrl>();
    }

    private void AddObstaclePool(ObstacleCtrl ctrl) {
        if (pool.ContainsKey(ctrl.name)) {
            // A key holding a null list gets a fresh list before the add.
            if (pool[ctrl.name] == null) {
                pool[ctrl.name] = new List<ObstacleCtrl>();
            }
        }
        else {
            pool.Add(ctrl.name, new List<ObstacleCtrl>());
        }
        pool[ctrl.name].Add(ctrl);
        ctrl.gameObject.SetActive(false);
    }
    private bool GetObstacle(string name, out ObstacleCtrl ctrl) {
        ctrl = null;
        if (pool.ContainsKey(name) && pool[name] != null && pool[name].Count > 0) {
            // The oldest returned instance of that name is reused first.
            ctrl = pool[name][0];
            pool[name].RemoveAt(0);
            return true;
        }
        return false;
    }
}
