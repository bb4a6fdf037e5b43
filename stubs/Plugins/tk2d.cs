// Stand-in for 2D Toolkit's sprites and sprite animator (tk2d*), written from their callers in src/.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string spriteName = "";

    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dSpriteAnimationClip
{
    public string name;
    public float length = 0.5f;   // placeholder clip: no frames, a fixed length
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    // A property, not a field: not serialized or copied by Instantiate.
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted { get; set; }
    tk2dSpriteAnimationClip clip;
    float time;

    public bool Playing { get { return clip != null; } }

    public void Play(string name)
    {
        clip = new tk2dSpriteAnimationClip { name = name };
        time = 0f;
    }

    void Update()
    {
        if (clip == null) return;
        time += Time.deltaTime;
        if (time < clip.length) return;
        tk2dSpriteAnimationClip done = clip;
        clip = null;
        if (AnimationCompleted != null) AnimationCompleted(this, done);
    }
}
