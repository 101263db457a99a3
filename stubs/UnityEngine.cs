// A plain stand-in for the engine (the Unity API), not the engine: the members src/ calls, and the
// host's (marked) that build scenes and run them a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 down => new(0, -1, 0);
    internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
        float omega = 2 / smoothTime, x = omega * Time.deltaTime, decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
        Vector3 change = current - target, temp = (currentVelocity + change * omega) * Time.deltaTime;
        currentVelocity = (currentVelocity - temp * omega) * decay;
        return target + (change + temp) * decay;
    }
}

public struct Quaternion
{
    N.Quaternion q;
    public static Quaternion identity => Euler(0, 0, 0);
    // Turns about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y / Degree, x / Degree, z / Degree) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };

    public static Vector3 operator *(Quaternion rotation, Vector3 v)
    {
        var turned = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), rotation.q);
        return new(turned.X, turned.Y, turned.Z);
    }

    public Vector3 eulerAngles
    {
        get
        {
            var (x, y, z, w) = (q.X, q.Y, q.Z, q.W);
            return new(Angle(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), Angle(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
                Angle(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
        }
    }

    const float Degree = 180 / MathF.PI;
    static float Angle(float radians) => MathF.Round((radians * Degree + 360) % 360, 3) % 360;
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float LerpAngle(float a, float b, float t)
    {
        float delta = ((b - a) % 360 + 360) % 360;
        // t is not clamped here, unlike Unity's LerpAngle, which clamps it to 0..1.
        return a + (delta > 180 ? delta - 360 : delta) * t;
    }
}

public static class Time
{
    public static float deltaTime = 0.02f, time;
}

public static class Random
{
    /// <summary>
    /// Seeded with 1, so every run gets the same sequence, unlike Unity, whose Random starts each
    /// run from a seed that varies.
    /// </summary>
    static System.Random random = new(1);
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

// host: sets the one axis and the one button.
public static class Input
{
    public static float horizontal;
    public static bool swim;
    internal static bool swimHeld;
    /// <summary>
    /// Ignores the axis name and returns the set value at once, unlike Unity, where GetAxis reads
    /// the named axis and smooths keyboard input.
    /// </summary>
    public static float GetAxis(string axisName) => horizontal;
    public static bool GetButton(string buttonName) => swim;
    public static bool GetButtonDown(string buttonName) => swim && !swimHeld;
}

public class Object
{
    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        Engine.output($"{original.name} appears at {position}");
        // The copy keeps the prefab's name, unlike Unity, which appends "(Clone)" to it.
        var copy = new GameObject(original.name);
        foreach (var component in original.components.Skip(1)) ((Component)component.MemberwiseClone()).Join(copy);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class GameObject : Object
{
    public string name, tag;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();
    // host: a prefab is made with inScene false.
    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        if (inScene) Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() => (T)new T().Join(this);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
    /// behaviours.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal Component Join(GameObject owner)
    {
        gameObject = owner;
        owner.components.Add(this);
        return this;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) Engine.routines.Add(routine);
    }
}

public class WaitForSeconds
{
    internal float until;
    public WaitForSeconds(float seconds) { until = Time.time + seconds; }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}

public struct AnimatorStateInfo
{
    internal string name;
    public bool IsName(string name) => this.name == name;
}

public class Animator : Behaviour
{
    // host: the state when none plays, and the states that end after a length.
    public string idle = "Idle";
    public Dictionary<string, float> lengths = new();
    public Dictionary<string, bool> bools = new();
    public float normalizedTime;
    string played;
    float playedAt;
    public string state => played == null || Time.time >= playedAt + lengths.GetValueOrDefault(played, float.MaxValue) ? idle : played;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new() { name = state };
    public void SetBool(string name, bool value) => bools[name] = value;
    /// <summary>
    /// Ignores the transition time and switches at once, unlike Unity, which blends into the new
    /// state over that time.
    /// </summary>
    public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

    public void Play(string stateName, int layer = -1, float normalizedTime = 0)
    {
        played = stateName;
        playedAt = Time.time;
        this.normalizedTime = normalizedTime;
    }
}

public class AudioClip : Object
{
    public string name;
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    float until;
    public bool isPlaying => Time.time < until;
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.output($"sound {clip.name} at {position}");
    public void Play() => PlayDelayed(0);

    public void PlayDelayed(float delay)
    {
        until = Time.time + delay + clip.length;
        Engine.output($"sound {clip.name} at {transform.position} after {delay:0.00} s");
    }
}

public class AudioReverbFilter : Behaviour { }

public class AudioLowPassFilter : Behaviour { }

public enum CameraClearFlags { Skybox = 1, Color = 2 }

public class Camera : Behaviour
{
    public CameraClearFlags clearFlags;
    // A view 60 degrees high at 16:9.
    public Vector3 ViewportToWorldPoint(Vector3 position) =>
        transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2.05f, (position.y - 0.5f) * 1.155f, 1) * position.z;
}

public static class RenderSettings
{
    public static bool fog;
    public static float fogStartDistance;
}

// A box around its object's position, never turned.
public class Collider : Component
{
    public Vector3 size = new(1, 1, 1);
    public bool isTrigger;
    internal bool Touches(Vector3 point, Vector3 extent)
    {
        for (int i = 0; i < 3; i++)
            if (Math.Abs(point[i] - transform.position[i]) > (size[i] + extent[i]) / 2) return false;
        return true;
    }
}

public class Rigidbody : Component
{
    public bool useGravity = true;
    public float drag;
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
}

public struct RaycastHit
{
    public Collider collider;
}

public static class Physics
{
    // Steps of 0.01 along the ray, to a solid box that the ray does not start inside.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new();
        var solid = Engine.Live<Collider>().Where(c => !c.isTrigger && !c.Touches(origin, Vector3.zero)).ToList();
        for (float distance = 0; distance <= maxDistance && hitInfo.collider == null; distance += 0.01f)
            hitInfo.collider = solid.Find(c => c.Touches(origin + direction * distance, Vector3.zero));
        return hitInfo.collider != null;
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.output("the game quits");
        Engine.quit = true;
    }
}

// host: the frame loop, with plain box physics.
public static class Engine
{
    public static List<GameObject> objects = new();
    public static Action<string> output = Console.WriteLine;
    public static bool quit;
    internal static List<GameObject> destroyed = new();
    internal static List<IEnumerator> routines = new();
    static HashSet<(Collider, Collider)> touching = new();
    static HashSet<MonoBehaviour> started = new();
    public static void Step()
    {
        Time.time += Time.deltaTime;
        // Start comes once, before a behaviour's first frame.
        foreach (var behaviour in Live<MonoBehaviour>().Where(started.Add)) Send(behaviour, "Start");
        // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on its own
        // fixed timestep, zero or more times per frame.
        foreach (var behaviour in Live<MonoBehaviour>().Where(started.Contains)) Send(behaviour, "FixedUpdate");
        Simulate();
        foreach (var behaviour in Live<MonoBehaviour>().Where(started.Contains)) Send(behaviour, "Update");
        Input.swimHeld = Input.swim;
        foreach (var routine in routines.ToList())
            if (!(routine.Current is WaitForSeconds wait && Time.time < wait.until) && !routine.MoveNext())
                routines.Remove(routine);
        foreach (var gone in destroyed) output($"{gone.name} is removed");
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        if (SceneManager.loading < 0) return;
        objects.Clear();
        routines.Clear();
        started.Clear();
        SceneManager.Load();
    }

    internal static List<T> Live<T>() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).Where(c => c is not Behaviour b || b.enabled).ToList();

    static void Send(Component component, string message, params object[] args)
    {
        if (component.gameObject.activeSelf)
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, args);
    }

    // A body whose centre was above a solid box that it touches is set on top of it.
    static void Simulate()
    {
        var colliders = Live<Collider>();
        foreach (var body in Live<Rigidbody>())
        {
            var box = body.GetComponent<Collider>();
            var at = body.transform;
            float before = at.position.y;
            if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
            body.velocity = body.velocity * (1 - body.drag * Time.deltaTime);
            at.position += body.velocity * Time.deltaTime;
            foreach (var ground in colliders.Where(c => c != box && !c.isTrigger && c.Touches(at.position, box.size)))
            {
                float top = ground.transform.position.y + ground.size.y / 2;
                if (before <= top) continue;
                at.position.y = top + box.size.y / 2;
                body.velocity.y = 0;
            }
        }
        var now = new HashSet<(Collider, Collider)>();
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a != b && (a.isTrigger || b.isTrigger) && a.Touches(b.transform.position, b.size) && now.Add((a, b)) && !touching.Contains((a, b)))
                    foreach (var script in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter", b);
        touching = now;
    }
}
