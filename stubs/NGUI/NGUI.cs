// Stand-in for the NGUI interface kit: widgets (sprites, labels, textures), panels, the image
// button, the UI root, fonts, the slider and the input field. They hold what the game sets; the
// host prints them for "show".
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get => color.a; set => color.a = value; }
    public void MarkAsChanged() { }
    public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1;
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public float alpha = 1;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 960;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
    public void ForceUpdate() { }
}

public class UIInput : MonoBehaviour
{
    public string text = "";
}
