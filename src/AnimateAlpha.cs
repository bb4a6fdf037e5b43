/*
 * Each frame, clamps the public alpha to 0..1 and copies it onto the sibling UIWidget, in the
 * editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimateAlpha : MonoBehaviour {
    UIWidget uiWidget;
    public float alpha;
    void Awake() {

    }

    void Update() {
        alpha = Mathf.Clamp01(alpha);
        if(uiWidget == null) {
            uiWidget = GetComponent<UIWidget>();
        }

        if(uiWidget.alpha != alpha) {

            uiWidget.alpha = alpha;
        }
    }

    
}
