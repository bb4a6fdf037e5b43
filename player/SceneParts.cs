// Pieces the player's scene builders share: objects placed under a parent, sprites, labels, wired buttons, sounds.
using UnityEngine;

public static class SceneParts
{
    // A new object at local (x, y) under parent; a root when parent is null.
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // A UI sprite on the object.
    public static GameObject Sprite(GameObject go, string spriteName)
    {
        go.AddComponent<UISprite>().spriteName = spriteName;
        return go;
    }

    public static UILabel Label(GameObject go, string text)
    {
        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // The object's UIButton calls target.method on a tap.
    public static GameObject Wire(GameObject go, MonoBehaviour target, string method)
    {
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
        return go;
    }

    // A 2D Toolkit sprite on the object.
    public static tk2dSprite Tk2d(GameObject go, string spriteName)
    {
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.SetSprite(spriteName);
        return sprite;
    }

    public static AudioSource Sound(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    // The scene's SoundManager with one AudioSource per named clip.
    public static void NamedSounds(params string[] names)
    {
        GameObject go = Obj("SoundManager", null);
        AudioSource[] sources = new AudioSource[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sources[i] = Sound(go, names[i]);
            sources[i].playOnAwake = false;
        }
        go.AddComponent<SoundManager>().sounds = sources;
    }
}
