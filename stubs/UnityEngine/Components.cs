// Stand-in of the Unity engine: physics 2D and rendering components that hold their values without
// simulating or drawing, audio, animation, the camera and the canvas group. ToString tells the state.
using System;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>A blank clip lasts one second.</summary>
        public float length => 1f;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 centerOfMass;
        public override string ToString() => "Rigidbody2D(gravity " + Num.F(gravityScale) + ")";
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    /// <summary>
    /// motor is a field here, so motor.motorSpeed can be assigned in place; in Unity it is a
    /// property that returns a copy, and assigning to a member of that copy does not compile.
    /// </summary>
    public class WheelJoint2D : Component
    {
        /// <summary>A copy: a change applies once it is written back.</summary>
        public JointMotor2D motor;
        public override string ToString() => "WheelJoint2D(motor " + Num.F(motor.motorSpeed) + ")";
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        protected string Trigger => isTrigger ? ", trigger" : "";
    }

    public class CircleCollider2D : Collider2D
    {
        public override string ToString() => "CircleCollider2D(" + (sharedMaterial ? sharedMaterial.name : "no material") + Trigger + ")";
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override string ToString() => "BoxCollider2D(size " + size + Trigger + ")";
    }

    public class PolygonCollider2D : Collider2D
    {
        public int pathCount = 1;
        public Vector2[] points = new Vector2[0];
        public override string ToString() => "PolygonCollider2D(" + points.Length + " points, pathCount " + pathCount + ")";
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public Material material;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        public override string ToString() => "LineRenderer(" + positionCount + " points)";
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public override string ToString() => "MeshFilter(" + (mesh == null ? 0 : mesh.vertices.Length) + " vertices, " + (mesh == null ? 0 : mesh.triangles.Length / 3) + " triangles)";
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string stateName) => state = stateName;
        public override string ToString() => "Animator(" + state + ")";
    }

    public class Animation : Behaviour
    {
        public string clip = "";
        /// <summary>
        /// Play always records the name and returns true here, while Unity's Animation.Play returns
        /// false when no clip of that name can be played.
        /// </summary>
        public bool Play(string animation) { clip = animation; return true; }
        public override string ToString() => "Animation(" + clip + ")";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public override string ToString() => "CanvasGroup(alpha " + Num.F(alpha) + (interactable ? "" : ", not interactable") + ")";
    }

    /// <summary>A source that does not loop stops playing once its clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>
        /// Nothing starts the source on Awake here, even with playOnAwake set, unlike Unity, which
        /// plays the clip on awake when this is true.
        /// </summary>
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length - 1e-4f);

        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop() => playing = false;

        public override string ToString() =>
            "AudioSource(" + (clip ? clip.name : "no clip") + ", volume " + Num.F(volume) + (loop ? ", loop" : "") + (isPlaying ? ", playing" : "") + ")";
    }

    /// <summary>A perspective camera, 60° vertical field of view, on a 1280×720 screen.</summary>
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1280, ScreenHeight = 720;
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>The point at depth z in front of the camera under the screen point (x, y).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float halfWidth = halfHeight * ScreenWidth / ScreenHeight;
            Vector3 local = new Vector3((position.x / ScreenWidth * 2 - 1) * halfWidth, (position.y / ScreenHeight * 2 - 1) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
