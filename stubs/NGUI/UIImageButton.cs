// Replacement for the NGUI plug-in: a button that swaps its sprite between the normal and the pressed image.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target != null && !string.IsNullOrEmpty(normalSprite)) target.spriteName = normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (pressed && target != null && !string.IsNullOrEmpty(pressedSprite)) target.spriteName = pressedSprite;
		else UpdateImage();
	}
}
