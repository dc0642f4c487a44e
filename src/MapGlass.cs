/*
 * Turns taps on a world-map tile into the move-home dialog. A drag scrolls the scene and clears
 * the click flag that all tiles share, and a click opens WindowMoveHome only while that flag is
 * set and the tile's coordinates are non-negative and even.
 */
using UnityEngine;
public class MapGlass : MonoBehaviour {
    public WorldXYPosition worldPosition;
    /// <summary>
    /// The flag is static, so one drag on any tile blocks clicks on every tile; nothing in this
    /// class sets it back to true.
    /// </summary>
    public static bool iseffectiveClick = true;

    public void OnDrag(Vector2 delta)
    {
        iseffectiveClick = false;
        SceneManager.instance.getScene().change(delta,3018);
    }
    void OnClick() {
		if (!iseffectiveClick)
			return;
        if (worldPosition.x < 0 || worldPosition.y < 0)
        {
			return;
        }
        // For example, (4,6) opens the dialog, while (3,6) or (4,7) does nothing.
        if (worldPosition.x % 2 == 0 && worldPosition.y % 2 == 0)
        {
            WindowMoveHome winMove = (WindowMoveHome)WindowManager.openWindow("WindowMoveHome");
            winMove.InitData(worldPosition);
        }
    }
}
