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

    static void BlendTextures(Texture2D texture1, Texture2D texture2)
    {
        int startWidth = texture2.width;
        int startHeight = texture2.height;

        int texture1StartWidth = texture1.width - startWidth;
        int texture1StartHeight = texture1.height - startHeight;

        Debug.Log(startWidth + " " + startHeight);

        Color[] hatPixels = texture2.GetPixels();
        Color[] atlasHatPixels = texture1.GetPixels(texture1StartWidth, texture1StartHeight, startWidth, startHeight);

        for (int i = 0; i < hatPixels.Length; i++)
        {
            Debug.Log(i);
            atlasHatPixels[i] = hatPixels[i];
        }

        texture1.SetPixels(texture1StartWidth, texture1StartHeight, startWidth, startHeight, atlasHatPixels);
        texture1.Apply();


    }
}
