using UnityEngine;

/// <summary>
/// Title row of a Pages list.
/// </summary>
public class PageTitle : MonoBehaviour
{
	public UILabel title;
}
