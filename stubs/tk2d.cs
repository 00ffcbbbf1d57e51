// Stand-in for the 2D Toolkit sprite plug-in (tk2d), not rebuilt: sprites draw nothing; they keep
// their colour, the shown sprite's name, and a sliced sprite's dimensions, which size its collider.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
    // The name of the sprite shown.
    public string spriteName { get; private set; }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    const float PixelsPerUnit = 32;
    bool mCreateBoxCollider;

    // In pixels.
    public Vector2 dimensions = new Vector2(32, 32);
    public Anchor anchor = Anchor.MiddleCenter;

    // Switching it on fits the object's BoxCollider2D to the dimensions.
    public bool CreateBoxCollider
    {
        get { return mCreateBoxCollider; }
        set
        {
            mCreateBoxCollider = value;
            if (value)
            {
                BoxCollider2D box = GetComponent<BoxCollider2D>();
                Fit(box != null ? box : gameObject.AddComponent<BoxCollider2D>());
            }
        }
    }

    // The box takes the dimensions at 32 pixels a unit, placed by the anchor.
    internal void Fit(BoxCollider2D box)
    {
        box.size = dimensions * (1 / PixelsPerUnit);
        float side = anchor == Anchor.MiddleLeft ? 1 : anchor == Anchor.MiddleRight ? -1 : 0;
        box.offset = new Vector2(side * box.size.x / 2, 0);
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
}
