// Replacement for the NGUI plug-in: marks an object whose drags move a UIDraggablePanel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
