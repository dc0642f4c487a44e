// Replacement for the NGUI plug-in: would type a label's text out letter by letter; here the label shows all of its text at once.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
}
