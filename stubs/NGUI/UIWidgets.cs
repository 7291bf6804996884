// Stand-in for NGUI: the widgets (UIRect, UIWidget, UISprite, UILabel, UITexture), UIPanel, UIToggle and UIButton, as state holders.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public class AnchorPoint {
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public Color color = Color.white;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UIBasicSprite : UIWidget {
	public enum Flip { Nothing, Vertically = 2 }

	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite {
	public string spriteName;
}

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIPanel : UIRect {
	public override float alpha { get; set; } = 1f;
}

public class UIToggle : MonoBehaviour {
	public bool startsActive;
}

// A tap runs the delegates the inspector set on the button.
public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() {
		EventDelegate.Execute(onClick);
	}
}
