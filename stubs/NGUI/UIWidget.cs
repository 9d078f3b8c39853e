// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite) and UIPanel: components holding what they show.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = "";
	public Color gradientTop = Color.white;
}

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 480f, 800f);
}
