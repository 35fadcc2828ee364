/*
 * Stretches the attached GUI texture's pixel inset to the full screen size once, at start.
 */
using UnityEngine;
using System;

[Serializable]
public class Size : MonoBehaviour {
    public virtual void Start() {
        // Rect is a value type, so each edited copy must be assigned back.
        Rect pixelInset = this.guiTexture.pixelInset;
        pixelInset.width = Screen.width;
        this.guiTexture.pixelInset = pixelInset;

        pixelInset = this.guiTexture.pixelInset;
        pixelInset.height = Screen.height;
        this.guiTexture.pixelInset = pixelInset;
    }
    
    public virtual void Update() {
    }
    
    public virtual void Main() {
    }
}
