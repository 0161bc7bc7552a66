/*
 * Builds and decorates the Unity objects that represent board cells, on both the playable field
 * and the decorative back field, by loading prefabs from Resources and parenting them under a cell
 * transform. CreateCell links a cell model to its object, then adds the type-specific element and
 * fences; CreateBackCell adds walls and random scenery by row. The add, delete and hide methods
 * find children by the names given here, such as "Flag", "Bonus", "Wall" or a Fence enum name. One
 * shared instance lazily caches the ground and swamp materials so repeated lookups reuse the
 * loaded assets.
 */
using UnityEngine;

public class CellsBuilder  
{
    /// <summary>
    /// Lazily loaded material caches, filled on first request by the matching get method and kept
    /// for the life of the single instance.
    /// </summary>
    private Material ground;
    /// <summary>
    /// Filled by getSwampMaterial and overwritten by every getRandomSwampMaterial call, so it holds
    /// whichever swamp variant was loaded last.
    /// </summary>
    private Material swamp;
    private Material blackGround;
    private Material blackSwamp;

    public enum BackCellType
    {
        eNone,
        eRock,
        ePalm
    }

    /// <summary>
    /// Created eagerly by the static initializer; with the private constructor, this is the only
    /// CellsBuilder and every caller shares its material caches.
    /// </summary>
    private static CellsBuilder _instance = new CellsBuilder();
    public static CellsBuilder instance
    {
        get
        {
            return _instance;
        }
    }

    private CellsBuilder()
    {
    }

    /// <summary>
    /// FindChild returns a single matching child or null, so only one element with this name is
    /// removed and a missing one is ignored.
    /// </summary>
    public void deleteElement(Transform cell, string name)
    {
        Transform elem = cell.FindChild(name);
        if(elem != null)
            GameObject.Destroy(elem.gameObject);
    }

	/// <summary>
	/// Unlike deleteElement, this removes every direct child with the name, such as all "Wall"
	/// pieces; Destroy is deferred to the end of the frame, so the loop still visits each child.
	/// </summary>
	public void deleteElementsWithName(Transform cell,string name)
	{
		foreach (Transform el in cell) {
			if(el.name == name)
				GameObject.Destroy(el.gameObject);
		}
	}

    /// <summary>
    /// Fence objects are named with the enum's ToString in CreateFences, which lets this find one
    /// by the same value.
    /// </summary>
    public void deleteFence(Transform cell, Fence type)
    {
        Transform elem = cell.FindChild(type.ToString());
        if (elem != null)   
            GameObject.Destroy(elem.gameObject);
    }

    /// <summary>
    /// Sets only the local z of the named child to depth and keeps x and y; the child is used
    /// without a null check, so it must exist.
    /// </summary>
    public void hideElement(Transform cell, string name, float depth)
    {
        Transform elem = cell.FindChild(name);
        elem.localPosition = new Vector3(elem.localPosition.x,elem.localPosition.y, depth);
	}

    /// <summary>
    /// The flag sits at the cell's local origin with no rotation, and its name "Flag" lets
    /// deleteElement remove it later.
    /// </summary>
    public void createFlag(Transform cell)
    {
        GameObject flag = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/flag")) as GameObject;
        flag.name = "Flag";
        flag.transform.parent = cell;
        flag.transform.localPosition = Vector3.zero;
        flag.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// The target is not parented to the cell; it is placed in world space 0.03 above the cell and
    /// turned 90 degrees about x, and the caller owns the returned object.
    /// </summary>
    public GameObject createTarget(Transform cell)
    {
        GameObject target = GameObject.Instantiate(Resources.Load("prefabs/game/field/cells/target"), cell.position + Vector3.up * 0.03f, Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
        return target;
    }

    /// <summary>
    /// Returns an unparented sniper; the caller must position and parent it.
    /// </summary>
    public GameObject createSniper()
    {
        GameObject sniper = (GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/sniper")) as GameObject);
        sniper.name = "Sniper";
        return sniper;
    }

    /// <summary>
    /// Raised to local z 0.6 and turned 90 degrees about x, unlike the flat elements placed at z
    /// -0.01.
    /// </summary>
    public void createQuestion(Transform cell)
    {
        GameObject question = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/question")) as GameObject;
        question.name = "Question";
        question.transform.parent = cell;
        question.transform.localPosition = new Vector3(0, 0, 0.6f);
        question.transform.localEulerAngles = new Vector3(90, 0, 0);
    }

    /// <summary>
    /// GetType().Equals matches the exact class only, so subclasses of BonusCell get no bonus here.
    /// </summary>
    public void createBonus(Cell cell, Transform cellTransform)
    {
        if (cell.GetType().Equals(typeof(BonusCell)))
        {
            GameObject bonus = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/bonus")) as GameObject;
            bonus.name = "Bonus";
            bonus.transform.parent = cellTransform.transform;
            bonus.transform.localPosition = new Vector3(0, 0, -0.01f);
            bonus.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Row 0 gets the border walls and a likely palm, rows below 3 other than 0 (negative rows
    /// included) get random scenery, and rows 3 and up stay bare.
    /// </summary>
    public GameObject CreateBackCell(int direction, int row)
    {
        GameObject cellPrefab = Resources.Load("prefabs/game/backField/cell") as GameObject;
        GameObject go = GameObject.Instantiate(cellPrefab) as GameObject;

        if (row == 0)
        {
            CreateBackWall(go.transform, direction);
            CreateBackElementsWithWall(go.transform);
        }
        else if (row < 3)
        {
            CreateBackElements(go.transform);
        }
        return go;
    }

    /// <summary>
    /// The cell prefab must carry a CellController; the model is linked to it and to a freshly
    /// added CellView before any decoration is built.
    /// </summary>
    public GameObject CreateCell(Cell cell)
    {
        GameObject cellPrefab = Resources.Load("prefabs/game/field/cells/cell") as GameObject;
        GameObject cellGo = GameObject.Instantiate(cellPrefab) as GameObject;
        CellController cellController = cellGo.GetComponent<CellController>();
        cellController.cellModel = cell;
        CellView cellView = cellGo.AddComponent<CellView>();
        cellView.model = cell;

        // The finish marker is skipped in survival mode and appears only on the FinishCell flagged
        // as the middle one, so a finish row shows one marker.
        if (PlayerInfo.instance.gameMode != GameMode.eSurvival)
        {
            FinishCell fCell = cell as FinishCell;
            if (fCell != null)   
                if (fCell.isMiddle)
                    createFinish(cellGo.transform);
        }

        // The element goes first, so a swamp cell's material is swapped before fences are
        // attached.
        CreateGameElement(cell, cellGo.transform);
        CreateFences(cell, cellGo.transform);

        return cellGo;
    }

    /// <summary>
    /// Places the finish UI at local z 0.7 under the cell without setting its rotation, so it keeps
    /// the prefab's rotation relative to the cell.
    /// </summary>
    public void createFinish(Transform cellTransform)
    {
        GameObject finishPrefab = Resources.Load("prefabs/game/ui/finish") as GameObject;
        GameObject finish = GameObject.Instantiate(finishPrefab) as GameObject;
        finish.transform.parent = cellTransform;
        finish.transform.localPosition = new Vector3(0, 0, 0.7f);
    }

    /// <summary>
    /// Binds a model to an existing cell object instead of instantiating one; it adds no finish
    /// marker, and AddComponent attaches a new CellView on every call.
    /// </summary>
    public void CreateCell(GameObject cell, Cell model)
    {
        CellController cellController = cell.GetComponent<CellController>();
        cellController.cellModel = model;
        CellView cellView = cell.AddComponent<CellView>();
        cellView.model = model;

        CreateGameElement(model, cell.transform);
        CreateFences(model, cell.transform);
    }

    /// <summary>
    /// At most one branch runs. Roughly: if the first 50 roll succeeds, a palm and a bush are both
    /// placed and the method returns; otherwise a bush, a palm or a big cliff is tried in turn, and
    /// if every roll fails the cell stays empty.
    /// </summary>
    private void CreateBackElements(Transform cellTransform)
    {
        if (MathUtil.probability(50))
        {
            // Integer Random.Range excludes its upper bound, so Random.Range(1, 2) yields 1 and
            // the path resolves to palm1.
            int form = Random.Range(1, 2);
            GameObject elem = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/palm/palm" + form.ToString())) as GameObject;
            elem.name = "Palm";
            elem.transform.parent = cellTransform.transform;
            // Scattered anywhere within ±1.3 on local x and y with a random whole-degree turn
            // about z (0 to 359).
            elem.transform.localPosition = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), -0.01f);
            elem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));

            GameObject bush = GameObject.Instantiate(Resources.Load("prefabs/game/backField/bush")) as GameObject;
            bush.name = "Bush";
            bush.transform.parent = cellTransform.transform;
            bush.transform.localPosition = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), -0.01f);
            bush.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
			return;
        }

        if (MathUtil.probability(30))
        {
            GameObject elem = GameObject.Instantiate(Resources.Load("prefabs/game/backField/bush")) as GameObject;
            elem.name = "Bush";
            elem.transform.parent = cellTransform.transform;
            elem.transform.localPosition = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), -0.01f);
            elem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }
        else if (MathUtil.probability(30))
        {
            int form = Random.Range(1, 2);
            GameObject elem = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/palm/palm" + form.ToString())) as GameObject;
            elem.name = "Palm";
            elem.transform.parent = cellTransform.transform;
            elem.transform.localPosition = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), -0.01f);
            elem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }
        else if (MathUtil.probability(60))
        {
            // Random.Range(1, 3) yields 1 or 2, picking bcliff1 or bcliff2.
            int color = Random.Range(1, 3);
            GameObject cliff = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/bigcliff/bcliff" + color.ToString())) as GameObject;
            cliff.name = "BigRock";
            cliff.transform.parent = cellTransform.transform;
            // The cliff stays centred at local z 0.4 rather than being scattered like the plants.
            cliff.transform.localPosition = new Vector3(0, 0, 0.4f);
            cliff.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }
    }

    /// <summary>
    /// Row-0 cells already hold walls, so the palm's x range is narrowed to ±0.3 while y still
    /// spans ±1.3.
    /// </summary>
    private void CreateBackElementsWithWall(Transform cellTransform)
    {  
        if (MathUtil.probability(90))
        {
            int form = Random.Range(1, 2);
            GameObject elem = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/palm/palm" + form.ToString())) as GameObject;
            elem.name = "Palm";
            elem.transform.parent = cellTransform.transform;
            elem.transform.localPosition = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-1.3f, 1.3f), -0.01f);
            elem.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }
    }

    /// <summary>
    /// Returned so the caller can keep a reference; it is also named "Mine" so deleteElement can
    /// find it.
    /// </summary>
    public GameObject createMine(Transform cell)
    {
        GameObject mine = GameObject.Instantiate(Resources.Load("prefabs/game/field/cells/mine")) as GameObject;
        mine.name = "Mine";
        mine.transform.parent = cell;
        mine.transform.localPosition = Vector3.zero;
        mine.transform.localEulerAngles = Vector3.zero;
        return mine;
    }

    public GameObject createBigMine(Transform cell)
    {
        GameObject mine = GameObject.Instantiate(Resources.Load("prefabs/game/field/cells/bigmine")) as GameObject;
        mine.name = "BigMine";
        mine.transform.parent = cell;
        mine.transform.localPosition = Vector3.zero;
        mine.transform.localEulerAngles = Vector3.zero;
        return mine;
    }

    /// <summary>
    /// Places two wall pieces along one side of the cell. Example: direction -1 puts them at x
    /// 1.27, y 0.56 and y -0.94, turned 90 degrees; any other direction mirrors them to x -1.27, y
    /// -0.56 and 0.94, turned 270.
    /// </summary>
    private void CreateBackWall(Transform cellTransform, int direction)
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject wall = GameObject.Instantiate(Resources.Load("prefabs/game/backField/wall")) as GameObject;
            wall.name = "Wall";
            wall.transform.parent = cellTransform.transform;
            float y = 0;
            float x = 0;
            if (i == 0)
            {
                y = 0.56f;
            }
            else
            {
                y = -0.94f;
            }

            if (direction == -1)
            {
                x = 1.27f;
                wall.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
            else
            {
                y = -y;
                wall.transform.localEulerAngles = new Vector3(0, 0, 270);
                x = -1.27f;
            }

            wall.transform.localPosition = new Vector3(x, y, -0.01f);
        }      
    }

    /// <summary>
    /// Side of a cell a wall segment points toward; eDown maps to positive local y and eUp to
    /// negative, matching the fence placement.
    /// </summary>
    private enum WallType
    {
        eUp,
        eLeft,
        eDown,
        eRight
    }

    /// <summary>
    /// The offset is half the renderer's world-space bounds depth (size.z) used as a local x or y
    /// shift. Example: a depth of 2 puts an eDown fence at local y 1 and an eLeft one at x -1, the
    /// left and right ones turned 90 degrees.
    /// </summary>
    private void CreateFences(Cell cell, Transform cellTransform)
    {
        foreach (Fence fence in cell.getFence)
        {
            if (fence == Fence.eDown)
            {
                CreateFence(cellTransform, Vector3.zero, new Vector3(0, cellTransform.renderer.bounds.size.z * 0.5f, -0.01f), fence.ToString());
            }
            else if (fence == Fence.eUp)
            {
                CreateFence(cellTransform, Vector3.zero,new Vector3(0, -cellTransform.renderer.bounds.size.z * 0.5f, -0.01f), fence.ToString());
            }
            else if (fence == Fence.eLeft)
            {
                CreateFence(cellTransform, new Vector3(0, 0, 90), new Vector3(-cellTransform.renderer.bounds.size.z * 0.5f, 0, -0.01f), fence.ToString());
            }
            else if (fence == Fence.eRight)
            {
                CreateFence(cellTransform, new Vector3(0, 0, 90), new Vector3(cellTransform.renderer.bounds.size.z * 0.5f, 0, -0.01f), fence.ToString());
            }
        }
    }

    /// <summary>
    /// The given name becomes the object's name, which deleteFence relies on to find it.
    /// </summary>
    private void CreateFence(Transform cellTransform,Vector3 rot, Vector3 pos, string name)
    {
        GameObject fencePrefab = Resources.Load("prefabs/game/field/elements/fence") as GameObject;
        GameObject fence = GameObject.Instantiate(fencePrefab) as GameObject;
        fence.name = name;
        fence.transform.parent = cellTransform.transform;
        fence.transform.localPosition = pos;       
        fence.transform.localEulerAngles = rot;
    }

    private void CreateGameElement(Cell cell, Transform cellTransform)
    {
        // The swamp check is a separate if, not part of the chain below, so a swamp cell gets a
        // random material and can still fall into a branch of the chain.
        if (cell.GetType().Equals(typeof(SwampCell)))
        {
            // sharedMaterial swaps the renderer's material reference without creating a
            // per-renderer copy.
            cellTransform.renderer.sharedMaterial = instance.getRandomSwampMaterial();
        }

        if (cell.GetType().Equals(typeof(BunkerCellMain)))
        {
            // The bunker tutorial popup is requested every time a main bunker cell is built.
            TutorialPopup.instance.showPopup(TutorialType.eBunker);
            GameObject bunker = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/bunker")) as GameObject;
            bunker.name = "Bunker";
            bunker.transform.parent = cellTransform.transform;
            // The bunker is anchored at the cell's +x, -y corner using half the world bounds;
            // createBrokenBunker uses the same offset so a broken bunker lands in the same spot.
            bunker.transform.localPosition = new Vector3(cellTransform.renderer.bounds.size.x * 0.5f, -cellTransform.renderer.bounds.size.z * 0.5f, -0.01f);
            bunker.transform.localEulerAngles = Vector3.zero;
        }
        else if (cell.GetType().Equals(typeof(BonusCell)))
        {
            GameObject bonus = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/bonus")) as GameObject;
            bonus.name = "Bonus";
            bonus.transform.parent = cellTransform.transform;
            bonus.transform.localPosition = new Vector3(0, 0, -0.01f);
            bonus.transform.localEulerAngles = Vector3.zero;
        }
        else if(cell.GetType().Equals(typeof(RockCell))) 
        {
            RockCell rockCell = cell as RockCell;
            createRock(rockCell, cellTransform);
        }
        else if (cell.GetType().Equals(typeof(WallCell)))
        {
            WallCell wallCell = cell as WallCell;
            createWall(wallCell, cellTransform);
        }
        else if (cell.GetType().Equals(typeof(GateCell)))
        {
            GateCell gateCell = cell as GateCell;
            createGates(gateCell, cellTransform);
        }
        else if (cell.GetType().Equals(typeof(MegaBonusCell)))
        {
            GameObject bonus = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/megabonus")) as GameObject;
            bonus.name = "MegaBonus";
            bonus.transform.parent = cellTransform.transform;
            bonus.transform.localPosition = new Vector3(0, 0, -0.01f);
            bonus.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Each gate sits 0.7 from the centre on the side named by the type and is turned about y to
    /// face outward; eGate instead sits near the centre at y 0.19. Unlisted types add nothing.
    /// </summary>
    private void createGates(GateCell cell, Transform cellTransform)
    {
        switch (cell.gateType)
        {
            case GateType.eLeft:
                createGate(cellTransform, new Vector3(-0.7f, 0f, 0f), new Vector3(0, 270, 0));
                break;
            case GateType.eTop:
                createGate(cellTransform, new Vector3(0f, -0.7f, 0), new Vector3(0,0,0));
                break;
            case GateType.eRight:
                createGate(cellTransform, new Vector3(0.7f, 0f,0f), new Vector3(0, 90,0));
                break;
            case GateType.eBot:
                createGate(cellTransform, new Vector3(0f, 0.7f,0), new Vector3(0, 180,0));
                break;
            case GateType.eGate:
                createGate(cellTransform, new Vector3(0f,0.19f,0f), new Vector3(0, 180, 0));
                break;
        }
    }

    /// <summary>
    /// rotation is a Vector2, so the Vector3 arguments lose their z; every caller passes z 0, so
    /// only the x and y angles are applied. eulerAngles sets the world rotation, so the cell's own
    /// rotation is not added.
    /// </summary>
    private void createGate(Transform cellTransform, Vector3 position, Vector2 rotation)
    {
        GameObject gate = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/gate")) as GameObject;
        gate.name = "Gate";
        gate.transform.parent = cellTransform.transform;
        gate.transform.localPosition = position;
        gate.transform.eulerAngles = rotation;
    }

    /// <summary>
    /// A lone wall cell gets left and right pieces, one with both neighbours gets a piece toward
    /// each, and one with a single neighbour gets a piece toward it plus the opposite piece so the
    /// wall runs straight through.
    /// </summary>
    private void createWall(WallCell wallCell, Transform cellTransform)
    {
        if (wallCell.previous == null && wallCell.next == null)
        {
            createWallPart(WallType.eLeft, cellTransform);
            createWallPart(WallType.eRight, cellTransform);
            return;
        }

        // The both-null case has already returned, so below this exactly one of the two following
        // branches runs.
        if(wallCell.previous != null && wallCell.next != null)
        {
            detectPart(wallCell.previous, wallCell, cellTransform, false);
            detectPart(wallCell.next, wallCell, cellTransform,false);
            return;
        }

        if(wallCell.previous == null)
        {
            detectPart(wallCell.next, wallCell, cellTransform,true);
        }

        if(wallCell.next == null)
        {
            detectPart(wallCell.previous, wallCell, cellTransform, true);
        }
    }

    /// <summary>
    /// Columns are compared before rows, so a neighbour that differs in both is treated as
    /// horizontal. Example: near at the same column and row + 1 gives eUp; with isNeedToEnd, eDown
    /// is added too, making a straight segment through the cell. A neighbour at the same position
    /// keeps the eDown default.
    /// </summary>
    private void detectPart(WallCell near, WallCell cell, Transform cellTransform,bool isNeedToEnd)
    {
        WallType type = WallType.eDown;
        if (near.column > cell.column)
        {
            type = WallType.eRight;
        }
        else if (near.column < cell.column)
        {
            type = WallType.eLeft;
        }
        else if (near.row > cell.row)
        {
            type = WallType.eUp;
        }
        else if (near.row < cell.row)
        {
            type = WallType.eDown;
        }

        createWallPart(type, cellTransform);

        if(isNeedToEnd)
        {
            if (type == WallType.eDown)
            {
                type = WallType.eUp;
            }
            else if (type == WallType.eUp)
            {
                type = WallType.eDown;
            }
            else if (type == WallType.eLeft)
            {
                type = WallType.eRight;
            }
            else if (type == WallType.eRight)
            {
                type = WallType.eLeft;
            }

            createWallPart(type, cellTransform);
        }
    }

    /// <summary>
    /// Pieces sit a quarter of the world bounds from the centre. Example: width 2 puts an eRight
    /// piece at local x 0.5, unrotated; eUp and eDown use the bounds depth on local y and are
    /// turned 90 degrees about z.
    /// </summary>
    private void createWallPart(WallType type, Transform cellTransform)
    {
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;
        if (type == WallType.eDown)
        {             
            pos = new Vector3(0, cellTransform.renderer.bounds.size.z * 0.25f, -0.01f);
            rot = new Vector3(0, 0, 90);
        }
        else if (type == WallType.eUp)
        {
            pos = new Vector3(0, -cellTransform.renderer.bounds.size.z * 0.25f, -0.01f);
            rot = new Vector3(0, 0, 90);
        }
        else if (type == WallType.eRight)
        {
            pos = new Vector3(cellTransform.renderer.bounds.size.x * 0.25f, 0, -0.01f);
            rot = new Vector3(0, 0, 0);
        }
        else if (type == WallType.eLeft)
        {
            pos = new Vector3(-cellTransform.renderer.bounds.size.x * 0.25f, 0, -0.01f);
            rot = new Vector3(0, 0, 0);
        }

        GameObject wall = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/wall")) as GameObject;
        wall.name = "Wall";
        wall.transform.parent = cellTransform.transform;
        wall.transform.localPosition = pos;
        wall.transform.localEulerAngles = rot;
    }

    /// <summary>
    /// eNone and unlisted sizes add nothing; each listed size places one object and returns.
    /// </summary>
    private void createRock(RockCell rockCell, Transform cellTransform)
    {
        if (rockCell.rockSize != RockCell.RockSize.eNone)
        {
            if (rockCell.rockSize == RockCell.RockSize.eSmall)
            {
                // Random.Range(1, 3) gives 1 or 2, choosing scliff1 or scliff2.
                int color = Random.Range(1, 3);
                GameObject cliff = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/smallcliff/scliff" + color.ToString())) as GameObject;
                cliff.name = "SmallRock";
                cliff.transform.parent = cellTransform.transform;
                cliff.transform.localPosition = new Vector3(0, 0, -0.01f);
                cliff.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eBig)
            {
                int color = Random.Range(1, 3);
                GameObject cliff = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/bigcliff/bcliff" + color.ToString())) as GameObject;
                cliff.name = "BigRock";
                cliff.transform.parent = cellTransform.transform;
                // The big rock is shifted toward the cell's +x, -y corner rather than centred, so
                // it can cover more than one cell.
                cliff.transform.localPosition = new Vector3(0.7f, -0.8f, -0.01f);
                cliff.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.ePalm)
            {
                int form = Random.Range(1, 2);
                GameObject palm = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/palm/palm" + form.ToString())) as GameObject;
                palm.name = "Palm";
                palm.transform.parent = cellTransform.transform;
                palm.transform.localPosition = new Vector3(0, 0, -0.01f);
                palm.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eWall)
            {
                // Uses the back-field wall prefab but names it "RockWall", so it does not match
                // deleteElementsWithName calls that target "Wall".
                GameObject wall = GameObject.Instantiate(Resources.Load("prefabs/game/backField/wall")) as GameObject;
                wall.name = "RockWall";
                wall.transform.parent = cellTransform.transform;
                wall.transform.localPosition = new Vector3(0.18f, 0f, -0.01f);
                wall.transform.localEulerAngles = new Vector3(0, 0, 180);
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eCornerLT)
            {
                // The four corner variants reuse one prefab, placed 0.18 from the centre and
                // turned in 90-degree steps; eCornerRB shares eWall's offset and angle.
                GameObject corner = GameObject.Instantiate(Resources.Load("prefabs/game/backField/corner")) as GameObject;
                corner.name = "Corner";
                corner.transform.parent = cellTransform.transform;
                corner.transform.localPosition = new Vector3(-0.18f, 0f, -0.01f);
                corner.transform.localEulerAngles = new Vector3(0, 0, 0);
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eCornerRT)
            {
                GameObject corner = GameObject.Instantiate(Resources.Load("prefabs/game/backField/corner")) as GameObject;
                corner.name = "Corner";
                corner.transform.parent = cellTransform.transform;
                corner.transform.localPosition = new Vector3(0.0f, -0.18f, -0.01f);
                corner.transform.localEulerAngles = new Vector3(0, 0, 90);
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eCornerLB)
            {
                GameObject corner = GameObject.Instantiate(Resources.Load("prefabs/game/backField/corner")) as GameObject;
                corner.name = "Corner";
                corner.transform.parent = cellTransform.transform;
                corner.transform.localPosition = new Vector3(0.0f, 0.18f, -0.01f);
                corner.transform.localEulerAngles = new Vector3(0, 0, 270);
                return;
            }
            else if (rockCell.rockSize == RockCell.RockSize.eCornerRB)
            {
                GameObject corner = GameObject.Instantiate(Resources.Load("prefabs/game/backField/corner")) as GameObject;
                corner.name = "Corner";
                corner.transform.parent = cellTransform.transform;
                corner.transform.localPosition = new Vector3(0.18f, 0f, -0.01f);
                corner.transform.localEulerAngles = new Vector3(0, 0, 180);
            }            
        }
    }

    /// <summary>
    /// Matches exact types only and writes into the passed material, so a material shared by
    /// several renderers changes for all of them; channel values are written out of 255 and scaled
    /// into Color's 0–1 range.
    /// </summary>
    private void setRenderColor(Cell cell, Material mat)
    {
        if (cell.GetType().Equals(typeof(PathCell)))
        {
            mat.color = new Color(61f / 255f, 183f / 255f, 96f / 255f);
        }
        else if (cell.GetType().Equals(typeof(BonusCell)))
        {
            mat.color = Color.magenta;
        }
        else if (cell.GetType().Equals(typeof(MineCell)))
        {
            mat.color = new Color(183f / 255f, 63f / 255f, 63f / 255f);
        }
        else if (cell.GetType().Equals(typeof(SwampCell)))
        {
            mat.color = new Color(4f / 255f, 44f / 255f, 12f / 255f);
        }
        else if (cell.GetType().Equals(typeof(RockCell)))
        {
            mat.color = new Color(65f / 255f, 57f / 255f, 35f / 255f);
        }
        else if (cell.GetType().Equals(typeof(WallCell)))
        {
            mat.color = new Color(217f / 255f, 204f / 255f, 211f / 255f);
        }
    }

    public void createBrokenBunker(Transform cell)
    {
        GameObject bunker = GameObject.Instantiate(Resources.Load("prefabs/game/field/elements/brokenBunker")) as GameObject;
        bunker.name = "BrokenBunker";
        bunker.transform.parent = cell.transform;
        // Uses the same corner offset as the bunker in CreateGameElement, so the broken bunker
        // replaces it in place.
        bunker.transform.localPosition = new Vector3(cell.renderer.bounds.size.x * 0.5f, -cell.renderer.bounds.size.z * 0.5f, -0.01f);
        bunker.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Looks up the cell object through GameFacade by global row and column, so the cell must
    /// already be built; the overlay sits at local z 0.01.
    /// </summary>
    public void createBombedGround(Cell cell)
    {
        Transform cellTransform = GameFacade.instance.getCellTransform(cell.GlobalRow, cell.column);
        GameObject bombgrnd = GameObject.Instantiate(Resources.Load("prefabs/game/field/cells/BombGround")) as GameObject;
        bombgrnd.name = "BombedGround";
        bombgrnd.transform.parent = cellTransform;
        bombgrnd.transform.localPosition = new Vector3(0,0,0.01f);
        bombgrnd.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Needs a tk2dSprite on the Select prefab for the yellow tint; placed at local z 0.02, just
    /// beyond the bombed-ground overlay.
    /// </summary>
    public void createGroundSelect(Cell cell)
    {
        Transform cellTransform = GameFacade.instance.getCellTransform(cell.GlobalRow, cell.column);
        GameObject groundSelect = GameObject.Instantiate(Resources.Load("prefabs/game/field/cells/Select")) as GameObject;
        groundSelect.name = "Select";
        groundSelect.transform.parent = cellTransform;
        groundSelect.transform.localRotation = Quaternion.identity;
        groundSelect.GetComponent<tk2dSprite>().color = Color.yellow;
        groundSelect.transform.localPosition = new Vector3(0, 0,0.02f);
    }

    /// <summary>
    /// Loaded once on first call, then served from the cached field.
    /// </summary>
    public Material getGroundMaterial()
    {
        if (ground == null)
        {
            ground = (Resources.Load("material/ground") as Material);
        }
        return ground;
    }

    /// <summary>
    /// Returns swamp1 on first use, but after getRandomSwampMaterial has run it returns that call's
    /// last random variant, since both share the field.
    /// </summary>
    public Material getSwampMaterial()
    {
        if (swamp == null)
        {
            swamp = (Resources.Load("material/swamp1") as Material);
        }
        return swamp;
    }

    /// <summary>
    /// Random.Range(1, 5) yields 1 to 4, which map to swamp1, swamp5, swamp3 and swamp4; each call
    /// reloads through Resources instead of using the cache.
    /// </summary>
    public Material getRandomSwampMaterial()
    {
        int variant = Random.Range(1, 5);

        switch (variant)
        {
            case 1:
                swamp = (Resources.Load("material/swamp1") as Material);
                break;
            case 2:
                swamp = (Resources.Load("material/swamp5") as Material);
                break;
            case 3:
                swamp = (Resources.Load("material/swamp3") as Material);
                break;
            case 4:
                swamp = (Resources.Load("material/swamp4") as Material);
                break;
            default:
                swamp = (Resources.Load("material/swamp1") as Material);
                break;
        }
        return swamp;
    }

    public Material getBlackSwampMaterial()
    {
        if (blackSwamp == null)
        {
            blackSwamp = (Resources.Load("material/blackSwamp") as Material);
        }
        return blackSwamp;
    }

    public Material getBlackGroundMaterial()
    {
        if (blackGround == null)
        {
            blackGround = (Resources.Load("material/blackGround") as Material);
        }
        return blackGround;
    }
}
