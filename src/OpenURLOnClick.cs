/*
 * Opens the configured path in a web view when the object is clicked.
 */
using UnityEngine;

public class OpenURLOnClick : MonoBehaviour 
{
	public string pathToOpen;
	
	void OnClick ()
	{
		EtceteraAndroid.showWebView (pathToOpen);
	}
}
