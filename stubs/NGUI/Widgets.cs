// Stand-in for NGUI 2's widgets, which need Unity to draw them: the members the scripts call, with what a
// player would see printed.
using UnityEngine;

public class UILabel : MonoBehaviour {
	string shown = "";

	/// <summary>Printed as "name: text" when it changes.</summary>
	public string text {
		get { return shown; }
		set {
			if (value != shown) Debug.Log(name + ": " + value);
			shown = value;
		}
	}
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour {
	public float sliderValue = 1f;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

/// <summary>A scrolling grid that centres one of its children: the first until another is centred.</summary>
public class UICenterOnChild : MonoBehaviour {
	GameObject centered;

	public GameObject centeredObject {
		get { return centered ?? transform.GetChild(0).gameObject; }
	}

	public void CenterOn (Transform target) {
		centered = target.gameObject;
	}
}

public class TweenPosition : MonoBehaviour {
	public void PlayForward () {
		Debug.Log(name + " PlayForward");
	}

	public void PlayReverse () {
		Debug.Log(name + " PlayReverse");
	}
}
