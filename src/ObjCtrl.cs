/*
 * Turns a finished LineRenderer stroke into solid ground. On Start it builds a strip mesh of the
 * given width along the line's points, then a polygon collider that outlines the same strip.
 * CreateMesh fills vertexs and CreateColloder reads it, so the order in Start matters.
 */
using UnityEngine;
public class ObjCtrl : MonoBehaviour
{
    public LineRenderer line;
    public float lineWrith;

    private Vector3[] vertexs;
  
    private Material lineMat;

    private void Awake()
    {
        lineMat = Resources.Load<Material>("Materials/LineMat");
    }
    // Use this for initialization
    void Start()
    {
        CreateMesh();
        CreateColloder();
    }
    /// <summary>
    /// 创建碰撞体
    /// </summary>
    private void CreateColloder()
    {
        PolygonCollider2D collider = gameObject.AddComponent<PolygonCollider2D>();
        collider.pathCount = 1;
        Vector2[] colliderPoints = new Vector2[vertexs.Length];
        int i = 0;
        // The outline walks the even vertices forward, then the odd vertices backward, which
        // closes the loop. With 3 points the order is 0, 2, 4, 5, 3, 1.
        for (int j = 0; j < vertexs.Length; j += 2)
        {
            colliderPoints[i] = vertexs[j];
            i++;
        }
        for (int j = vertexs.Length - 1; j >= 0; j -= 2)
        {
            colliderPoints[i] = vertexs[j];
            i++;
        }
        collider.points = colliderPoints;
    }
    /// <summary>
    /// 创建
    /// </summary>
    private void CreateMesh()
    {
        Mesh mesh = new Mesh();
        // Each line point yields two vertices and each segment yields two triangles, so 3 points
        // give 6 vertices and 12 indices. At least two points are needed, because the last point
        // takes its direction from the point before it.
        vertexs = new Vector3[line.positionCount * 2];
        int[] tris = new int[(line.positionCount - 1) * 6];
        for (int i = 0; i < line.positionCount; i++)
        {
            Vector3 normal;
            if (i == line.positionCount - 1)
            {
                normal = (line.GetPosition(i) - line.GetPosition(i - 1)).normalized * lineWrith * 0.5f;
            }
            else
            {
                normal = (line.GetPosition(i + 1) - line.GetPosition(i)).normalized * lineWrith * 0.5f;
            }
            // Turning the half-width direction by -90 and +90 degrees puts even vertices on one
            // side of the line and odd vertices on the other. Subtracting the object's position
            // makes the vertices local; the object is placed at the first point.
            vertexs[i * 2] = line.GetPosition(i) + Quaternion.Euler(0, 0, -90) * normal - this.transform.position;
            vertexs[i * 2 + 1] = line.GetPosition(i) + Quaternion.Euler(0, 0, 90) * normal - this.transform.position;

            if (i != 0)
            {
                // The quad between points i-1 and i is split into the triangles (a, a+1, b) and
                // (a+1, b+1, b), where a and b are the first vertices of the two points.
                tris[(i - 1) * 6] = (i - 1) * 2;
                tris[(i - 1) * 6 + 1] = (i - 1) * 2 + 1;
                tris[(i - 1) * 6 + 2] = i * 2;
                tris[(i - 1) * 6 + 3] = (i - 1) * 2 + 1;
                tris[(i - 1) * 6 + 4] = i * 2 + 1;
                tris[(i - 1) * 6 + 5] = i * 2;
            }
        }
        mesh.vertices = vertexs;
        mesh.triangles = tris;
        MeshFilter filter = gameObject.AddComponent<MeshFilter>();
        filter.mesh = mesh;
        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
        renderer.material = lineMat;
    }
}
