// Stand-in for 2D Toolkit's sprites: colour, anchor and a sprite made from a texture; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        MiddleCenter
    }

    public Color color { get; set; } = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

[System.Serializable]
public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public tk2dSpriteCollectionSize spriteCollectionSize;
    public Texture2D texture;

    public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture2D texture, tk2dBaseSprite.Anchor anchor)
    {
        this.spriteCollectionSize = spriteCollectionSize;
        this.texture = texture;
    }
}
