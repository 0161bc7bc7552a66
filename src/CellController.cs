/*
 * Turns mouse releases on one board cell into actions on its Cell model. LateUpdate polls input
 * every frame for each controller; a cell action runs only when this cell's own collider is under
 * the pointer and is skipped during zoom, pause, drag, off-screen rendering or a left click on GUI
 * or callout objects. A left release flags in flag mode, uses the blende bonus in blende mode or
 * else moves the player; a right release toggles a flag; two quick left releases press the scanner
 * button.
 */
using UnityEngine;

public class CellController : BaseBehaviour
{

	private Cell _cell;	
	private bool _pause = false;
    private float doubleClickStart = 0.0f;
	private Renderer _renderer;
	public string CellType;
    public int GlobalRow;
		
	public override void Start ()
	{
		// The per-cell raycasts in OnTouchEvent need a collider.
		if (gameObject.GetComponent<BoxCollider>() == null) {
			gameObject.AddComponent<BoxCollider>();
        }

		_renderer = gameObject.renderer;
		GameFacade.instance.model.pauseEvent += OnPause;
	}

	private void OnPause (bool isPaused)
	{
        _pause = isPaused;
	}

	/// <summary>
	/// Also links the model back to this controller and records its type name in CellType; the
	/// value must not be null.
	/// </summary>
	public Cell cellModel { 	
		get { return _cell; }		
		set { 
            _cell = value;
			_cell.CellController = this;
			this.CellType = _cell.GetType ().ToString ();
		}
	}

	public void LateUpdate ()
	{
		OnTouchEvent ();
	}

	private void OnTouchEvent ()
	{
        if (GameFacade.instance.model.isZooming) 
		{
            return;
        }

		if (!_renderer.isVisible) 
		{
            return;
        }

		if (Input.GetMouseButtonUp (0)) 
		{
			Ray ray = GameFacade.instance.cameraUI.camera.ScreenPointToRay (
					Input.mousePosition);
			RaycastHit hit;

			// A release over GUI or a callout ends the whole method, so neither the cell action
			// nor the double-click check below sees it.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity) &&
				hit.collider.gameObject.layer == LayerMask.NameToLayer ("GUI")) 
			{
                return;
            }

			ray = GameFacade.instance.camera.camera.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, Mathf.Infinity) &&
				(hit.collider.gameObject.layer == LayerMask.NameToLayer ("Callout"))) 
			{
                return;
            }
		}

		if (Input.GetMouseButtonUp (0) && !_pause && !GameFacade.instance.model.isDrag) 
		{
			Ray ray = GameFacade.instance.camera.camera.ScreenPointToRay (Input.mousePosition);

			if (UIGamePanel.Instance.IsClicked) 
			{
                return;
			}

			RaycastHit hit;
			// Raycasting only against this cell's collider keeps every other visible cell from
			// reacting to the same release.
			if (collider.Raycast (ray, out hit, 100000000)) {
				if (cellModel.IsDemine) 
				{
                    return;
				}
				if (UiModel.instance.isFlagButton) {
					// Flag mode acts only on backlit cells and then clears both mode flags, so one
					// flag-button press places or removes one flag.
					if (cellModel.isBacklight) {
						if (!cellModel.isFlag) {
							cellModel.isFlag = true;
							SoundController.instance.playSound ("Flag", false, 0.6f);
							if (UiModel.instance.isQuestion) {
								Debug.Log ("*************");
								CellsBuilder.instance.createQuestion (transform);						
								cellModel.isQuestion = true;							
							}
							else {
								CellsBuilder.instance.createFlag (transform);
								cellModel.isQuestion = false;
							}
							GameFacade.instance.playerController.redrawIconsAtSameCell ();					
							UiModel.instance.isFlagButton = false;
							UiModel.instance.isQuestion = false;
						}
						else {
							Debug.Log ("*************");
							cellModel.isFlag = false;
							cellModel.isQuestion = false;
							CellsBuilder.instance.deleteElement (transform, "Flag");
							CellsBuilder.instance.deleteElement (transform, "Question");
							// Bonus icons hidden by the flag are drawn again around the player.
							GameFacade.instance.playerController.redrawIconsAtSameCell ();
							UiModel.instance.isFlagButton = false;
							UiModel.instance.isQuestion = false;
						}
					}
                    // Runs even when the cell was not backlit and nothing changed.
                    UIGamePanel.Instance.UpdateRadarBtnEnabling(GameFacade.instance.playerController.cell, 0f);
				}
				else 
				{
					if (UiModel.instance.isBlendeButton) {
						if (GameFacade.instance.player.containBonus (typeof(BlendeBonus)) && cellModel.isBacklight) {
							if (!cellModel.isFlag) {
								// Set before use, which is given only the model, not this object.
								GameFacade.instance.player.atackCellObject = transform.gameObject;
								BlendeBonus b = new BlendeBonus ();					
								b.use (_cell);					
								UiModel.instance.isBlendeButton = !UiModel.instance.isBlendeButton;
							}
						}
						UIGamePanel.Instance.UpdateRadarBtnEnabling(GameFacade.instance.playerController.cell, 2.0f);
					}
					else 
					{
						if (!cellModel.isFlag) 
						{
							GameFacade.instance.movePlayer(transform.gameObject);
							// Passed the tapped cell, while the other branches pass the player's
							// current cell.
							UIGamePanel.Instance.UpdateRadarBtnEnabling(cellModel, 0f);
						}
					}
				}
			}
		}
		else if (Input.GetMouseButtonUp(1) && !_pause && !GameFacade.instance.model.isDrag) 
		{
            
			Ray ray = GameFacade.instance.camera.camera.ScreenPointToRay(Input.mousePosition);

			if (UIGamePanel.Instance.IsClicked)
			{
			    return;
			}
            
			RaycastHit hit;
			if (collider.Raycast(ray, out hit, 100000000))
			{
				// Right-click flagging needs no backlight but is limited to hidden, non-demined
				// cells the field allows, and it places a plain flag, not a question.
				if (cellModel.isHidden == false || cellModel.IsDemine)
				{
				    return;
				}

                if (!cellModel.CurrentField.canFlag(cellModel))
                {
                    Debug.Log("CANT");
                    return;
                }

                if (cellModel.isFlag == false)
                {
                    cellModel.isFlag = true;
                    SoundController.instance.playSound("Flag", false, 0.6f);
                    CellsBuilder.instance.createFlag(transform);
                    cellModel.isQuestion = false;
                    GameFacade.instance.playerController.redrawIconsAtSameCell();
                }
                else
                {
                    cellModel.isFlag = false;
                    cellModel.isQuestion = false;
                    // Both elements are removed because a flag placed in flag mode may be a
                    // question mark.
                    CellsBuilder.instance.deleteElement(transform, "Flag");
                    CellsBuilder.instance.deleteElement(transform, "Question");
                    GameFacade.instance.playerController.redrawIconsAtSameCell();
                }

                UIGamePanel.Instance.UpdateRadarBtnEnabling(GameFacade.instance.playerController.cell, 0f);
			}
        }

	    // This check does not test the collider, so every controller that gets here times the
	    // release on its own. Example: releases at 10.00 and 10.10 s differ by 0.10 < 0.15 and
	    // press the scanner; the reset to -1 makes a third release start a new pair instead of
	    // chaining.
	    if (UiController.Instance.isReady && (UiController.Instance.cascade == 0))
	    {
	        if (Input.GetMouseButtonUp(0))
	        {
                if ((Time.time - doubleClickStart) < 0.15f)
	            {
	                UIGamePanel.Instance.ScannerButtonClicked();
	                doubleClickStart = -1.0f;
	            }

	            else
	            {
	                doubleClickStart = Time.time;
	            }
	        }
	    }
        
	}

	public override void dealloc ()
	{
		// The facade is checked first because it may already be gone during teardown.
		if (GameFacade.instance != null)
		{
        	GameFacade.instance.model.pauseEvent -= OnPause;
		}

		base.dealloc ();
	}
}
