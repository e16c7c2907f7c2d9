using UnityEngine;

/// <summary>
/// Steps through a 1-column, 7-row sheet at 8 frames per second.
/// </summary>
public class AnimatedTextureUV : MonoBehaviour {
    public bool enabledAnim;

    int uvAnimationTileX = 1; //Here you can place the number of columns of your sheet. 
    int uvAnimationTileY = 7; //Here you can place the number of rows of your sheet.
    int speed = 8;

    void Update() {
        if (enabledAnim) {
            AnimatedTexture();
        }
    }

    public void AnimatedTexture() {

        //Calculate index
        int index = (int)(Time.time * speed);

        //Repeat when exhausting all frames
        index = index % (uvAnimationTileX * (uvAnimationTileY - 1));

        //Size of every tile
        Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

        //split into horizontal and vertical index
        float uIndex = index % uvAnimationTileX;
        // With one column this equals index.
        float vIndex = (float)index / uvAnimationTileX;



        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.

        Vector2 offset = new Vector2(uIndex * size.x, 1.0f - vIndex * size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
    }

    /// <summary>
    /// Disabling stops Update, so the animation cannot overwrite the fixed offset set below.
    /// </summary>
    public void SetOffsetToBottom() {
        enabled = false;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.14f));
    }
}
