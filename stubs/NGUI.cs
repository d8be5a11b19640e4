// Stand-ins for NGUI, the UI kit that draws the game's UI and can't be had here: widgets that hold
// just the members the scripts use. Nothing is drawn; the example host prints them.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1;
	public string spriteName;
}

public class UILabel : MonoBehaviour
{
	public string text;
	public Color gradientTop = new Color(1, 1, 1);
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
}
