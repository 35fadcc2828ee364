using UnityEngine;
using System;

[Serializable]
public class Size : MonoBehaviour {
    public virtual void Start() {
        int width = Screen.width;

        


        // Rect is a struct, so edit a copy and assign it back, or the change is lost.
        Rect pixelInset = this.guiTexture.pixelInset;
        
        float width2;
        pixelInset.width = width2 = (float) width;
        this.guiTexture.pixelInset = pixelInset;



        int height = Screen.height;



        // Re-read so the width just written is kept.
        Rect pixelInset2 = this.guiTexture.pixelInset;
        
        float height2;
        pixelInset2.height = height2 = (float)height;
        this.guiTexture.pixelInset = pixelInset2;

        
    }
    
    public virtual void Update() {
    }
    
    public virtual void Main() {
    }
}
