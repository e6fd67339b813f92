/*
 * For three seconds after each enable, including in the editor, scales the object to a share of
 * the screen in UIRoot units. The coroutine raises checkingSize so that Update calls CheckSize
 * each frame, and OnDisable stops it and clears the flag. Width goes into scale x. Height goes
 * into scale z, taken from the screen height or, with scaleHeightByWidth, from the width formula;
 * yIsZ copies z into y.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class ResizeByScreen : MonoBehaviour 
{
	
	public float percentWidth = 1.0f;
	public float percentHeight = 1.0f;
	public bool scaleHeightByWidth;
	public bool scaleWidth;
	public int widthPadding;
	
	public bool scaleHeight;
	public int heightPadding;
	
	public bool yIsZ;
	
	private float scaleFactor;
	
	private bool checkingSize;
	
	UIRoot uiRoot;
	
	void OnEnable ()
	{
		
		StartCoroutine ("CheckSizeForSeconds");
		
	}
	
	void Update () 
	{
		
		if (checkingSize)
		{
			CheckSize ();
		}
		
	}
	
	void OnDisable ()
	{
		
		StopAllCoroutines ();
		checkingSize = false;
		
	}
	
	IEnumerator CheckSizeForSeconds ()
	{
		
		checkingSize = true;
		
		yield return new WaitForSeconds (3.0f);
		
		checkingSize = false;
		StopCoroutine ("CheckSizeForSeconds");
		
	}
	
	void CheckSize ()
	{
		
		if (uiRoot == null)
		{
			uiRoot = FindObjectOfType (typeof (UIRoot)) as UIRoot;
		}
		
		// Example: activeHeight 720 over a 1080-pixel screen gives about 0.667. Then percentWidth
		// 0.5 on a 1920-wide screen with widthPadding 20 gives x = 1920 * 0.667 * 0.5 - 20 = 620.
		float pixelSizeAdjustment = (float)uiRoot.activeHeight / Screen.height;		
		
		scaleFactor = pixelSizeAdjustment;
		
		if (scaleWidth)
		{
			
			if (transform.localScale.x != Screen.width * scaleFactor * percentWidth - widthPadding)
			{
				ResizeMe ();			
				return;
			}
			
		}
		
		if (scaleHeight)
		{		
		
			if (transform.localScale.z != Screen.height * scaleFactor * percentHeight - heightPadding)
			{
				ResizeMe ();
				return;
			}
		
		}
		
		else if (scaleHeightByWidth)
		{
		
			if (transform.localScale.z != Screen.width * scaleFactor * percentWidth - widthPadding)
			{
				ResizeMe ();
				return;
			}
		
		}
		
	}
	
	void ResizeMe ()
	{
		
		Vector3 newScale = transform.localScale;
		
		if (scaleWidth)
		{
			newScale.x = Screen.width * scaleFactor * percentWidth - widthPadding;
		}
		
		
		if (scaleHeight)
		{
		
			newScale.z = Screen.height * scaleFactor * percentHeight - heightPadding;
			if (yIsZ)
			{
				newScale.y = newScale.z;
			}			
		
		}
		
		else if (scaleHeightByWidth)
		{
			newScale.z = Screen.width * scaleFactor * percentWidth - widthPadding;
			if (yIsZ)
			{
				newScale.y = newScale.z;
			}			
		}
		
		transform.localScale = newScale;
		
	}
	
}
