using UnityEngine;

/// <summary>
/// Slides the main texture offset by scrollDirection every frame, so the speed depends on frame
/// rate.
/// </summary>
public class ScrollTexture : MonoBehaviour 
{
	
	public Vector2 scrollDirection;
	
	
	private Vector2 initialScrollDirection;
	private float textureScale = 3.0f;
	private bool isScrolling = true;
	
	// Use this for initialization
	void Start () 
	{
		
		// Stores the Inspector speed so later changes scale from it instead of compounding.
		initialScrollDirection = scrollDirection;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (!isScrolling)
		{
			return;
		}
		
		Vector2 pos = new Vector2 (gameObject.renderer.material.mainTextureOffset.x + scrollDirection.x, gameObject.renderer.material.mainTextureOffset.y + scrollDirection.y);
		gameObject.renderer.material.SetTextureOffset ("_MainTex", pos);
		
	}
	
	void StopScrolling ()
	{
		
		isScrolling = false;
		
	}
	
	void StartScrolling ()
	{
		
		// The restart speed is the stored speed times the current game speed and texture scale.
		scrollDirection = initialScrollDirection * RunningGameController.instance.gameSpeed * (textureScale/3.0f);
		isScrolling = true;		
		
	}
	
	public void SwapTexture (Texture _texture, float _scale)
	{

		gameObject.renderer.material.SetTexture ("_MainTex", _texture);
		gameObject.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		gameObject.renderer.material.SetTextureScale ("_MainTex", new Vector2 (_scale, 1.0f));
		textureScale = _scale;
		// Scale 3 keeps the base speed; scale 6 doubles it, e.g. initial 0.01 times game speed 1
		// times 6/3 gives 0.02 per frame.
		scrollDirection = initialScrollDirection * RunningGameController.instance.gameSpeed * (_scale/3.0f); //3.0f is the 'default'
		
	}
	
}
