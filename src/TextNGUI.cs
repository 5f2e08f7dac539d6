/*
 * Lets the player draw ground with the mouse while the level is playing. Pressing the left button
 * clones a hidden template LineRenderer. Holding it appends a point on each frame the cursor has
 * moved. Releasing it hands the stroke to a new ObjCtrl object that builds the mesh and collider,
 * and the stroke itself is then hidden. Drawn lines and generated objects are tracked so that
 * Clear can destroy them all.
 */
using UnityEngine;
using System.Collections.Generic;
public class TextNGUI : MonoBehaviour
{
    private GameObject clone;
    private LineRenderer line;
    private int i;
    private GameObject tf;
    private Material lineMat;

    private float lineWrith = 0.1f;

    private Vector3 currentPosition;
    private Vector3 beforePosition;

    private List<LineRenderer> lines = new List<LineRenderer>();
    private List<GameObject> objs = new List<GameObject>();

    private void Awake()
    {
        lineMat = Resources.Load<Material>("Materials/LineMat");
    }
    // Use this for initialization
    void Start()
    {
        // The template is kept inactive so it never renders; each stroke is an activated clone of
        // it, parented under this object.
        tf = new GameObject("Line").AddComponent<LineRenderer>().gameObject;
        tf.transform.SetParent(this.transform);
        tf.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (LevelManager._Instance._State==LevelManager.LevelState.Playing)
        {

            if (Input.GetMouseButtonDown(0))
            {
                clone = GameObject.Instantiate(tf, tf.transform.position, this.transform.rotation, this.transform);
                clone.SetActive(true);
                line = clone.GetComponent<LineRenderer>();
                line.startColor = Color.blue;
                line.endColor = Color.red;
                line.startWidth = lineWrith;
                line.endWidth = lineWrith;
                line.material = lineMat;
                // Restarts the point count for the new stroke.
                i = 0;
                lines.Add(line);
            }
            if (Input.GetMouseButton(0) && line != null)
            {
                currentPosition = Input.mousePosition;
                // A point is added only when the cursor moved since the last frame, so holding
                // still does not stack duplicate points.
                if (currentPosition != beforePosition)
                {
                    i++;
                    line.positionCount = i;
                    // The screen point is projected at a depth equal to the camera's negative z,
                    // which for a camera facing +z lands the point on the z = 0 plane.
                    line.SetPosition(i - 1, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z)));
                }
                beforePosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0) && line != null)
            {
                // Resetting the previous position lets the next stroke's first point be recorded
                // even if the cursor has not moved.
                beforePosition = Vector3.zero;
                InstantceObj(line);
            }
        }
    }
    /// <summary>
    /// 实例化物体
    /// </summary>
    private void InstantceObj(LineRenderer currentline)
    {
        if (currentline == null)
        {
            return;
        }
        else
        {
            // A stroke with 0 or 1 points is not turned into an object, because ObjCtrl needs at
            // least one segment. Such a line stays as drawn and stays in lines.
            if (currentline.positionCount <= 1)
            {
                return;
            }
        }

        GameObject obj = new GameObject("Obj");
        obj.transform.SetParent(this.transform);
        obj.transform.position = currentline.GetPosition(0);
        ObjCtrl ctrl = obj.AddComponent<ObjCtrl>();
        ctrl.line = currentline;
        ctrl.lineWrith = lineWrith;
        // Hiding the stroke leaves its points readable by ObjCtrl, whose Start runs later and
        // reads them.
        currentline.gameObject.SetActive(false);
        objs.Add(obj);
    }

    private LineRenderer GetLine()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            if (!lines[i].gameObject.activeSelf)
            {
                lines[i].positionCount = 0;
                lines[i].SetPositions(new Vector3[0]);
                return lines[i];
            }
        }
        clone = GameObject.Instantiate(tf, tf.transform.position, this.transform.rotation);
        clone.SetActive(true);
        LineRenderer l = clone.GetComponent<LineRenderer>();
        l.startColor = Color.blue;
        l.endColor = Color.red;
        l.startWidth = lineWrith;
        l.endWidth = lineWrith;
        l.material = lineMat;
        i = 0;
        lines.Add(l);
        return l;
    }
    public void Clear()
    {
        // Destroys every tracked stroke and generated object, then empties both lists.
        for (int i = 0; i < lines.Count; i++)
        {
            GameObject.Destroy(lines[i].gameObject);
        }
        for (int i = 0; i < objs.Count; i++)
        {
            GameObject.Destroy(objs[i]);
        }
        lines.Clear();
        objs.Clear();
    }
}
