// Stand-in for NGUI's widgets, panels and layout helpers: the state this game's scripts read and set, nothing drawn.
using UnityEngine;

/// <summary>
/// Something drawn on screen, of a size in pixels.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
}

public class UITexture : UIWidget
{
    [SerializeField]
    Texture m_Texture;

    public Material material;

    /// <summary>
    /// The texture set, else the material's.
    /// </summary>
    public Texture mainTexture
    {
        get
        {
            if (m_Texture != null)
                return m_Texture;
            return material != null ? material.mainTexture : null;
        }
        set { m_Texture = value; }
    }

    /// <summary>
    /// Takes the texture's size, when there is a texture.
    /// </summary>
    public void MakePixelPerfect()
    {
        var texture = mainTexture;
        if (texture == null)
            return;
        width = texture.width;
        height = texture.height;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

/// <summary>
/// Keeps its object at a side of the screen, shifted by a fraction of the screen size.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
}

/// <summary>
/// Sizes its object as a fraction of the screen.
/// </summary>
public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = Vector2.one;
}
