/*
 * Makes the attached tk2d sprite or sliced sprite pulse in transparency: Update reads the current
 * colour each frame and SetAlpha writes it back with only alpha replaced.
 */
using UnityEngine;

public class AlphaPulse : MonoBehaviour
{

    tk2dSprite sprite;
    tk2dSlicedSprite slicedSprite;

    Color tempc;

    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
        slicedSprite = GetComponent<tk2dSlicedSprite>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (sprite != null)
        {
            tempc = sprite.color;
        }

        if (slicedSprite != null)
        {
            tempc = slicedSprite.color;
        }

        // sin/4 + 0.2 keeps alpha between -0.05 and 0.45, repeating every 2π/10 ≈ 0.63 s of game
        // time.
        SetAlpha(Mathf.Sin(Time.time * 10.0f) / 4.0f + 0.2f);
    }

    private void SetAlpha(float a)
    {
        if (sprite != null)
        {
            sprite.color = new Color(tempc.r, tempc.g, tempc.b, a);
        }

        if (slicedSprite != null)
        {
            slicedSprite.color = new Color(tempc.r, tempc.g, tempc.b, a);
        }

    }
}
