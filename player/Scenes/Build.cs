// Helpers of the scene and prefab builders: objects with the serialized field values that the game's code reads, set as the engine's serializer would.
using System;
using System.Collections;
using System.Reflection;
using TelraTia.BelnoTra;
using UnityEngine;

public static class Build
{
    const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    public static readonly Vector3 BUTTON_SIZE = new Vector3(200f, 200f, 10f);

    public static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    // A component as a scene file gives it: serialized lists, arrays, strings and plain classes are never null; then the given fields.
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (Type t = typeof(T); t != typeof(Component) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(FIELDS))
            {
                if (field.GetValue(component) == null && !field.IsInitOnly && !field.IsNotSerialized
                    && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                {
                    field.SetValue(component, Blank(field.FieldType));
                }
            }
        }
        Set(component, fields);
        return component;
    }

    // An instance of a plain [Serializable] class (public or not) with the given fields.
    public static object New(Type type, params object[] fields)
    {
        object value = Activator.CreateInstance(type, true);
        Set(value, fields);
        return value;
    }

    // Sets fields by name: "m_Field", value, ... (an array given for a List field fills a new List).
    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = Field(target.GetType(), (string)fields[i]);
            object value = fields[i + 1];
            if (value is Array array && !field.FieldType.IsArray)
            {
                IList list = (IList)Activator.CreateInstance(field.FieldType);
                foreach (object item in array)
                {
                    list.Add(item);
                }
                value = list;
            }
            field.SetValue(target, value);
        }
    }

    public static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, FIELDS);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    // An orthographic camera looking along +z that shows the 1920x1080 screen one world unit a pixel, centred on its object.
    public static Camera Camera(GameObject go)
    {
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -100f);
        Camera camera = Add<Camera>(go);
        camera.orthographic = true;
        camera.orthographicSize = 540f;
        return camera;
    }

    // A button that taps reach: a box collider on its object.
    public static T Button<T>(string name, GameObject parent, float x, float y, params object[] fields) where T : Component
    {
        GameObject go = Go(name, parent, x, y);
        go.AddComponent<BoxCollider>().size = BUTTON_SIZE;
        return Add<T>(go, fields);
    }

    // A full-screen overlay at the given depth (nearer the camera as it is lower): its thin box takes the touches before anything behind it.
    public static GameObject Cover(GameObject go, float z)
    {
        go.transform.localPosition = new Vector3(0f, 0f, z);
        go.AddComponent<BoxCollider>().size = new Vector3(1920f, 1080f, 1f);
        return go;
    }

    public static UIPanel Panel(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        return Add<UIPanel>(Go(name, parent, x, y));
    }

    // A text that LocalizationManager fills from its key.
    public static BUIText Text(string name, GameObject parent, string key, float x = 0f, float y = 0f)
    {
        return Add<BUIText>(Go(name, parent, x, y), "m_LocalizationKey", key);
    }

    // A sprite with blank art: a renderer with its own material.
    public static LandanoSprite Sprite(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        GameObject go = Go(name, parent, x, y);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        return Add<LandanoSprite>(go);
    }

    public static ParticleSystem Particles(string name, GameObject parent)
    {
        return Go(name, parent).AddComponent<ParticleSystem>();
    }

    // An Animation with the named clips (name, length, name, length...).
    public static Animation Anim(GameObject go, params object[] clips)
    {
        Animation animation = Add<Animation>(go);
        animation.playAutomatically = false;
        for (int i = 0; i < clips.Length; i += 2)
        {
            AnimationClip clip = new AnimationClip { name = (string)clips[i], length = Convert.ToSingle(clips[i + 1]), legacy = true };
            animation.AddClip(clip, clip.name);
        }
        return animation;
    }

    // A bounce of the item from nothing to its full size.
    public static BouncyScale Bounce(GameObject host, GameObject item, float time = 0.3f)
    {
        Type value = typeof(BouncyScale).GetNestedType("BounceValue", BindingFlags.NonPublic);
        Array values = Array.CreateInstance(value, 1);
        values.SetValue(New(value, "TimeToBounce", time, "Scale", Vector3.one), 0);
        return Add<BouncyScale>(host, "m_ItemToScale", item, "m_StartScale", Vector3.zero, "m_BounceValues", values);
    }

    // A state of a context: its own child object.
    public static T State<T>(GameObject context, params object[] fields) where T : Component
    {
        return Add<T>(Go(typeof(T).Name, context), fields);
    }

    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static object Blank(Type type)
    {
        if (type == typeof(string))
        {
            return string.Empty;
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        bool plain = !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
            && (type.IsDefined(typeof(SerializableAttribute), false) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
            && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        return plain ? Activator.CreateInstance(type, true) : null;
    }
}
