/*
 * Pressing F copies the hat sprite's whole texture over the top-right corner of the atlas sprite's
 * texture, pixel for pixel, and uploads the result.
 */
using UnityEngine;

public class Recolor : MonoBehaviour
{

    public Sprite atlas;
    public Sprite hat;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            BlendTextures(atlas.texture, hat.texture);
        }
    }

    static void BlendTextures(Texture2D atlasTexture, Texture2D hatTexture)
    {
        int hatWidth = hatTexture.width;
        int hatHeight = hatTexture.height;

        // Unity's pixel origin is bottom-left, so width and height minus the hat size place the
        // region in the top-right corner; GetPixels and SetPixels need readable textures.
        int atlasStartX = atlasTexture.width - hatWidth;
        int atlasStartY = atlasTexture.height - hatHeight;

        Debug.Log(hatWidth + " " + hatHeight);

        Color[] hatPixels = hatTexture.GetPixels();
        Color[] atlasHatPixels = atlasTexture.GetPixels(atlasStartX, atlasStartY, hatWidth, hatHeight);

        for (int i = 0; i < hatPixels.Length; i++)
        {
            Debug.Log(i);
            atlasHatPixels[i] = hatPixels[i];
        }

        atlasTexture.SetPixels(atlasStartX, atlasStartY, hatWidth, hatHeight, atlasHatPixels);
        atlasTexture.Apply();


    }
}
