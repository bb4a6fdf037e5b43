/*
 * Shows a damage value as a tiled sprite whose width and colour ease toward the value set through
 * setDamage. Update hides the bar and its background while the target is exactly 0. Otherwise it
 * lerps currentDamage and the colour with factor deltaTime*10 and scales the width from the size
 * read in Awake.
 */
using UnityEngine;

public class CCDamageBar : MonoBehaviour
{
    public tk2dTiledSprite damageBar;
    public tk2dTiledSprite damageBarBG;
    public Color green;
    public Color yellow;
    public Color orange;
    public Color red;
    private Color damageColor;
    private Color shouldColor;
    private Vector2 dim;
    public float currentDamage;
    public float shouldDamage;

    // Use this for initialization
    void Awake()
    {
        // The width at damage 1; for example, a width of 100 at damage 0.45 draws 45 wide.
        dim = damageBar.dimensions;
    }

    // Use this for initialization
    void Start()
    {
        damageBar.color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
        CheckColor();
        // While hidden, currentDamage is not updated, so easing resumes from its last value.
        if (shouldDamage == 0)
        {
            damageBar.gameObject.SetActive(false);
            damageBarBG.gameObject.SetActive(false);
        }
        else
        {
            damageBar.gameObject.SetActive(true);
            damageBarBG.gameObject.SetActive(true);
            currentDamage = Mathf.Lerp(currentDamage, shouldDamage, Time.deltaTime * 10);
            // The width is not clamped, so damage above 1 draws the bar wider than its original
            // size.
            damageBar.dimensions = new Vector2(dim.x * currentDamage, dim.y);

            damageColor = Color.Lerp(damageColor, shouldColor, Time.deltaTime * 10);
            damageBar.color = damageColor;
        }
    }

    void CheckColor()
    {
        // Bands: below 0.3 is green, below 0.6 yellow, below 1 orange, and 1 or more red. A
        // negative target matches no band and keeps the previous colour.
        if (shouldDamage < 0.3f && shouldDamage >= 0.0f)
        {
            shouldColor = green;
        }
        if (shouldDamage < 0.6f && shouldDamage >= 0.3f)
        {
            shouldColor = yellow;
        }
        if (shouldDamage < 1.0f && shouldDamage >= 0.6f)
        {
            shouldColor = orange;
        }
        if (shouldDamage >= 1.0f)
        {
            shouldColor = red;
        }
    }

    Color LerpColor(Color pFromColor, Color pToColor, float deltaTime)
    {
        // Lerps only r, g and b, and always returns alpha 1.
        float r = Mathf.Lerp(pFromColor.r, pToColor.r, deltaTime);
        float g = Mathf.Lerp(pFromColor.g, pToColor.g, deltaTime);
        float b = Mathf.Lerp(pFromColor.b, pToColor.b, deltaTime);
        return new Color(r, g, b, 1);
    }

    void setDamageBar(float pDamage)
    {
        shouldDamage = pDamage;
    }

    //interface
    public void setDamage(float pDamage)
    {
        setDamageBar(pDamage);
    }
}
