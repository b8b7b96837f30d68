// Small helpers for the scene builders: plain objects with the components the scripts read. No art:
// geometry is positions and boxes only.
using System;
using UnityEngine;

static class Kit
{
    public static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    public static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component =>
        Obj(name, position, parent).AddComponent<T>();

    /// <summary>An inactive template, as prefabs are in the scene.</summary>
    public static GameObject Prefab(string name)
    {
        GameObject g = Obj(name);
        g.active = false;
        return g;
    }

    public static SpriteText Text(string name, string text = "")
    {
        var t = Add<SpriteText>(name);
        t.Text = text;
        t.gameObject.AddComponent<Renderer>();
        t.gameObject.AddComponent<Animation>();
        return t;
    }

    public static T Button<T>(string name, MonoBehaviour script = null, string method = "") where T : UIButton
    {
        var b = Add<T>(name);
        b.scriptWithMethodToInvoke = script;
        b.methodToInvoke = method;
        return b;
    }

    /// <summary>A button; given a panel, a change-panel button that brings it in after the method.</summary>
    public static UIButton Button(string name, MonoBehaviour script = null, string method = "", string panel = null)
    {
        if (panel == null) return Button<UIButton>(name, script, method);
        var b = Button<UIBtnChangePanel>(name, script, method);
        b.panel = panel;
        return b;
    }

    public static UIPanelManager Panels(string name, string current, params string[] panels)
    {
        var p = Add<UIPanelManager>(name);
        p.panels.AddRange(panels);
        p.currentPanel = current;
        return p;
    }

    public static Camera Cam(string name, Vector3 position, Vector3 euler = default, Transform parent = null, string tag = "Untagged")
    {
        var c = Obj(name, position, parent, tag).AddComponent<Camera>();
        c.transform.rotation = Quaternion.Euler(euler);
        return c;
    }

    public static AudioSource Audio(string name, float volume = 1f)
    {
        var a = Add<AudioSource>(name);
        a.volume = volume;
        return a;
    }

    public static SpawnPool Pool(string poolName)
    {
        var p = Add<SpawnPool>(poolName + "Pool");
        p.poolName = poolName;
        return p;
    }

    public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>A body with a box, for arrows and barrels.</summary>
    public static Rigidbody Body(GameObject g, Vector3 size)
    {
        Box(g, size);
        return g.AddComponent<Rigidbody>();
    }

    /// <summary>The look from one point that sends an arrow of this speed to the other, allowing
    /// for the drop under gravity over the flight (frames of Time.frameTime).</summary>
    public static Quaternion Aim(Vector3 from, Vector3 to, float speed)
    {
        float t = Vector3.Distance(from, to) / speed;
        float drop = 0.5f * 9.81f * t * (t + Time.frameTime);
        return Quaternion.LookRotation(to + new Vector3(0, drop, 0) - from, Vector3.up);
    }

    public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
}
