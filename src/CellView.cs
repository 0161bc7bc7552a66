/*
 * Draws one board cell from its Cell model. Setting model subscribes update to the model's
 * updateEvent, so the cell redraws each time the model raises it; init finds the child objects
 * lazily and is called again from update, which can run before Start. update sets debug colours,
 * fades the red or cyan backlight in or out with a delay that grows with distance from the player,
 * toggles the green light, adds and clears fog and poison particles, shows the mine count, draws a
 * demined mine and marks finish cells.
 */
using UnityEngine;
using System.Collections;

public class CellView : MonoBehaviour
{

	private tk2dTextMesh textMesh;
	private GameObject textGo;
	private GameObject bonusMarker;
	private GameObject backlight;
	private GameObject greenlight;
	private Transform poison;
	private Transform fog;
	private Transform dispelFog;
	private GameObject deminedMine;
	private tk2dSprite backLightSprite;
	private tk2dSprite greenLightSprite;
	private Cell _model;
	private GameObject finishFlags;

	void Start ()
	{
        init();
	}

    public Cell model
	{
        get
		{
            return _model;
        }
		set 
		{
            // Unsubscribing from the previous model keeps a reused view from redrawing for two
            // cells; the new value must not be null.
            if (_model != null)
			{
                _model.updateEvent -= update;
            }

            _model = value;
            _model.updateEvent += update;
        }
    }

	private void init()
	{    
		// Each lookup is guarded, so repeated calls fill in only what is missing; the child
		// objects start hidden.
		if (textMesh == null) 
		{
			textMesh = GetComponentInChildren<tk2dTextMesh> ();
		}

		if (textGo == null)
		{
			textGo = transform.FindChild("TextMesh").gameObject;
			textGo.SetActive(false);
		}

		if (backlight == null) 
		{
			backlight = transform.FindChild("Backlight").gameObject;
			backlight.SetActive(false);
        }
        
		if (greenlight == null) 
		{
			greenlight = transform.FindChild("Greenlight").gameObject;
			greenlight.SetActive(false);
        }
        
		if (bonusMarker == null)
		{
			bonusMarker = transform.FindChild("BonusMarker").gameObject;
			bonusMarker.SetActive(false);
        }
        
		if (greenLightSprite == null) 
		{
			greenLightSprite = greenlight.GetComponent<tk2dSprite>();
        }
        
		if (backLightSprite == null)
		{
			backLightSprite = backlight.GetComponent<tk2dSprite>();
        }

		if (finishFlags == null) 
		{
			finishFlags = transform.FindChild("FinishFlags").gameObject;
			finishFlags.SetActive(false);
		}
	}

	public void update ()
	{
        init();
	    if (GameConstants.IsDebug) {
			renderer.material.shader = Shader.Find ("Diffuse");
			if (model is PathCell) {
				transform.renderer.material.color = Color.green;
			}
			else if (model is MineCell) {
				transform.renderer.material.color = Color.red;
			}
			else if (model is BigMineCell) {
				transform.renderer.material.color = Color.magenta;
			}
			else if (model is GateCell) {
				transform.renderer.material.color = Color.black;
			}
			else if (model is MegaBonusCell) {
				transform.renderer.material.color = Color.blue;
			}
			else if (model.GetType ().Equals (typeof(Cell))) {
				transform.renderer.material.color = new Color (0.92968750f, 0.78906250f, 0.63671875f);
			}
		}

        if (model.isBacklight) {
			// Stopping all coroutines first keeps an earlier show or hide, and its ScaleTo, from
			// running against the new one.
			StopAllCoroutines ();
			if (UiModel.instance.isQuestion) {
				backlight.GetComponent<tk2dSprite>().color = Color.cyan;
			}
			else
			{
                backlight.GetComponent<tk2dSprite>().color = Color.red;
			}
			// Example: after its delay ShowLight grows the sprite from 0.5 to 1.5 at 4 per second,
			// taking about 0.25 s.
			StartCoroutine (ShowLight (backlight, 1.5f)); 
		}
		
		else {
			StopAllCoroutines ();
			StartCoroutine (HideLight (backlight, 1.5f)); 
		}
		
		if (model.isGreen && !greenlight.activeSelf) {
			greenlight.SetActive (true);
		}
		
		else if (!model.isGreen && greenlight.activeSelf) {
			greenlight.SetActive (false);			
		}	
		
		// Fog is made once for a hidden cell other than rock, wall, finish or demined cells; the
		// dispel effect is prepared inactive for non-mine cells so a reveal can play it.
		if (model.isHidden == true) {
			
			// Exact type match: subclasses of BonusCell do not move the Bonus element here.
			if (model.GetType ().Equals (typeof(BonusCell))) {
				CellsBuilder.instance.hideElement (transform, "Bonus", -0.5f);
			}			

			if (((model is RockCell) == false) && ((model is WallCell) == false) && 
					((model is FinishCell) == false) && !model.IsDemine && fog == null)
			{
				fog = ParticleBuilder.instance.CreateParticle ("fog");
				fog.parent = transform;
				fog.localPosition = new Vector3 (0.0f, 0.0f, 0.05f);
                fog.particleSystem.Play();
			}
			if ((dispelFog == null) && ((model is MineCell) == false) && ((model is BigMineCell) == false)) {
				dispelFog = ParticleBuilder.instance.CreateParticle ("dispelFog");
				dispelFog.parent = transform;
				dispelFog.localPosition = new Vector3 (0.0f, 0.0f, 0.05f);
				dispelFog.gameObject.SetActive (false);
			}
		}
		else {
			
			if (model.GetType ().Equals (typeof(BonusCell))) {
				CellsBuilder.instance.hideElement (transform, "Bonus", 0.02f);
			}
			
			
			if (fog != null) {
				DispelFog ();
			}
		}		
		
		if (model.isPosion && poison == null)
		{	
			poison = ParticleBuilder.instance.CreateParticle("poison");
			poison.parent = transform;
			poison.localPosition = new Vector3(0.0f, 0.0f, 0.2f);
            poison.particleSystem.Play();
		}
		else if (model.isPosion && !poison.particleSystem.loop)
		{
			// A cloud back over the cell plays its dispelled particles again.
			poison.particleSystem.loop = true;
			poison.particleSystem.Play();
		}
		else if (!model.isPosion && poison != null)
		{					
			DispelPoison();
		}
	
		if (model.isHidden == false) {
			// Numbers and markers apply only to revealed plain, path and swamp cells, matched by
			// exact type.
			if (model.GetType ().Equals(typeof(Cell)) || model.GetType().Equals(typeof(PathCell)) || model.GetType().Equals(typeof(SwampCell))) {
				backlight.SetActive (false);
				greenlight.SetActive (false);

				if (model.bonusMarkerCount > 0) {					
					bonusMarker.SetActive (true);
				} else {
					bonusMarker.SetActive (false);
				}
				
				if (model.bigMineCount > 0) {					
					textMesh.color = Color.red;
				} else {
					textMesh.color = Color.white;
				}
				
				if (model.BombCount > 0) {
					textGo.SetActive (true);
					textMesh.text = model.BombCount.ToString ();
					textMesh.Commit ();
				} else {
					// With no count the field's openNearCell runs for this cell and the text stays
					// hidden.
					GameFacade.instance.field.openNearCell (model);					
					textGo.SetActive (false);
				}			
			}
		}
		
		// deminedMine stays set after the first pass, so the mine model is built once; the flag
		// and fog are cleared with it.
		if (model.IsDemine && deminedMine == null) {
			if (model.GetType ().Equals (typeof(MineCell))) {
				deminedMine = CellsBuilder.instance.createMine (transform);
			}

			if (model.GetType().Equals(typeof(BigMineCell))) {
				deminedMine = CellsBuilder.instance.createBigMine(transform);
			}
			
			CellsBuilder.instance.deleteElement (transform, "Flag");
			if (fog != null) {
				DispelFog();
			}
		}		

		// These run last, so finish cells and hidden first-row cells in campaign mode show the
		// green light whatever isGreen says.
		if (model.GetType().Equals(typeof(FinishCell))) {
			greenlight.SetActive (true);
			finishFlags.SetActive(true);
		}
		
		if (model.row == 0 && model.isHidden && PlayerInfo.instance.gameMode == GameMode.eCampaign) {
			greenlight.SetActive (true);
		}				
	}
			
	IEnumerator ShowLight (GameObject lightSpriteGO, float currScale)
	{						
		lightSpriteGO.SetActive (true);

		float speed = 4.0f;
        tk2dSprite lightSprite = lightSpriteGO.GetComponent<tk2dSprite>();
        Color color = lightSprite.color;
		color.a = 0.0f;
		lightSprite.color = color;
		// Example: 3 units from the player the delay is 9 × 0.005 = 0.045 s, and at 10 units it is
		// 0.5 s; finish cells light at once. Alpha stays 0 during the wait so the light is not
		// seen early.
		if ((GameFacade.instance != null) && (!(model.GetType().Equals(typeof(FinishCell)))))
		{
			if (GameFacade.instance.playerController == null)
			{
				yield break;
			}

			if (GameFacade.instance.playerController.currentCellObject == null)
			{
				yield break;
			}

		    Vector3 offset = transform.position - GameFacade.instance.playerController.currentCellObject.transform.position;
		    float sqrLen = offset.sqrMagnitude;
			yield return new WaitForSeconds(sqrLen * 0.005f);
		}

		color.a = 1.0f;
		lightSprite.color = color;

		backLightSprite.scale = new Vector3(0.5f, 0.5f, 0.5f);
		yield return StartCoroutine (ScaleTo (lightSpriteGO, currScale, speed));
	}
	
	IEnumerator HideLight (GameObject lightSpriteGO, float currScale)
	{		
		// Without a facade nothing is hidden and the light stays as it is.
		if (GameFacade.instance != null) 
		{
			if (GameFacade.instance.playerController == null)
			{
				yield break;
			}
			
			if (GameFacade.instance.playerController.currentCellObject == null)
			{
				yield break;
			}

		    Vector3 offset = gameObject.transform.position - GameFacade.instance.playerController.currentCellObject.transform.position;
		    float sqrLen = offset.sqrMagnitude;
			// The delay grows with squared distance, as in ShowLight, so lights go out from the
			// player outward; the player's own cell goes out at once.
			yield return new WaitForSeconds(sqrLen * 0.005f);
			
            float speed = 4.0f;		    

			tk2dSprite LightSprite = lightSpriteGO.GetComponent<tk2dSprite> ();
			
			yield return StartCoroutine (ScaleTo (lightSpriteGO, 0.5f, speed));
			
			lightSpriteGO.SetActive (false);
			LightSprite.scale = new Vector3 (currScale, currScale, 1.0f);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Steps all three axes by speed × deltaTime each frame until x passes the target; the result
	/// is not clamped, so it can end up to one step past it, and an equal scale returns at once.
	/// </summary>
	IEnumerator ScaleTo(GameObject go, float scaleTo, float speed)
	{
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		
		if (scaleTo > sprite.scale.x) 
		{
			while (sprite.scale.x < scaleTo) 
			{				
				sprite.scale += new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
				yield return null;
			}
		}
		else if (scaleTo < sprite.scale.x) 
		{
			while (sprite.scale.x > scaleTo) 
			{				
				sprite.scale -= new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
				yield return null;
			}
		}
	}	
		
	/// <summary>
	/// Fog must exist here; callers check for it.
	/// </summary>
	private void DispelFog()
	{
		if (dispelFog) 
		{
			dispelFog.gameObject.SetActive(true);
		}
		
		// A destroyed object compares equal to null in Unity, so a cell hidden again gets fresh
		// fog.
		Destroy (fog.gameObject);
	}
	
	private void DispelPoison()
	{
		// Turning looping off lets the current particles die out while the object is kept for
		// reuse when poison returns.
		poison.particleSystem.loop = false;
	}

    private void OnDestroy()
    {
        if (_model != null)
        {
            _model.updateEvent -= update;
        }
    }
}
