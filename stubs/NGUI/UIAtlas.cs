// Replacement for the NGUI plug-in: a sprite atlas, only passed around and loaded by the game (no sprite data is read).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
