/*
 * Fills one row of the server list from a Server entry.
 */
using UnityEngine;

public class WindowServerListBox : MonoBehaviour
{


    public UILabel descLabel;
    public UISprite iconSprite;
    public NGUI_buttonBase button;
    public void setData(Server server)
    {

        // The server is stored on the row's button so a click handler can read it.
        GetComponent<NGUI_buttonBase>().data = server;

		if (GetComponent<UICheckbox>() != null)
		{
			// Using the parent as radio root groups all rows under it, so only one stays checked.
			GetComponent<UICheckbox>().radioButtonRoot = transform.parent;
		}
		descLabel.text =Translator.trans("window_serverlistName",server.name);
		// A new server takes priority over a recommended one; with neither flag set to "1", the
		// icon is hidden.
		if (server.is_new.Equals("1"))
		{
			
			iconSprite.spriteName ="icon_newserver";
		}
		else if (server.is_hot.Equals("1"))
		{
			iconSprite.spriteName = "icon_recommend";
		}
		else
		{
			iconSprite.gameObject.SetActive(false);
		}

    }
}
