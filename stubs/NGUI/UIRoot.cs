// Replacement for the NGUI plug-in: the root of the UI; keeps the screen heights it is given (nothing is scaled for drawing).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
