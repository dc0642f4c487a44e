/*
 * Holds a background sprite; isChangeSearchXY has an empty body.
 */
using UnityEngine;

public class ShowSearch : MonoBehaviour
{
	public UISprite backSprite;
	public void isChangeSearchXY(bool issearch)
	{
	}
}
