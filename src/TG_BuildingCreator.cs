/*
 * Assembles one building from the pieces of the current theme's ground prefab set. Each piece is
 * fetched from TG_ObjectPooler by name, or instantiated when the pooler returns null.
 * CreateBuilding remembers the last building in prevBuilding and chooses a part index. CreateRoof
 * then scales the roof and positions the building root after prevBuilding. The front and side
 * walls are sized and placed from the roof or from their top pieces, so they must be built in that
 * order. Last, fences and background objects are scattered along the roof, and the roof's start,
 * middle and end x at roof height go into TG_Building.
 */
using UnityEngine;

/// <summary>
/// Create building and put inside all moveable objects
/// </summary>
public class TG_BuildingCreator : MonoBehaviour
{
	private TG_Theme theme;

	private Vector3 groundMin;
	private Vector3 groundMax;

	private GameObject currBuilding;

	/// <summary>
	/// Holds the building made by the previous CreateBuilding call. While it is null, CreateRoof
	/// uses groundInitY for the height, and GetX keeps the building's current x instead of chaining
	/// after a neighbour.
	/// </summary>
	public GameObject prevBuilding;
	/// <summary>
	/// These are the world bounds of the roof after scaling. CreateRoof saves them, and the side
	/// top pieces and the front top's depth read them later.
	/// </summary>
	private float roofXSize;
	private float roofYSize;
	private float roofZSize;


	/// <summary>
	/// -1 means no part set has been chosen yet. GetRandomBuildingIndex only rolls a new index
	/// while the game has started or the value is still -1, and never during the tutorial.
	/// </summary>
	private int chosenIndexBuildingPart = -1;

	private TG_BuildingTopCreator buildingTopCreator;

	// Use this for initialization
	void Start()
	{
		buildingTopCreator = GetComponent<TG_BuildingTopCreator>();
		// The bottom-left corner is sampled 10 units deeper than the top-right one. groundMin.y is
		// the level every wall is stretched down to.
		groundMin = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, transform.position.z - Camera.main.transform.position.z + 10));
		groundMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, transform.position.z - Camera.main.transform.position.z));

		theme = TG_ThemeManager.instance.currentTheme;
	}

	public GameObject CreateBuilding(int pickIndex = -1, bool withFences = true, bool withBgObjects = true, bool withForegrounds = true, bool inside = false)
	{
		// The current building becomes the neighbour that the new one is placed after.
		prevBuilding = currBuilding;
		string name = "Building_" + theme.id;
		currBuilding = TG_ObjectPooler.instance.GetGameObject(name);
		if (currBuilding == null)
		{
			currBuilding = new GameObject();
			currBuilding.AddComponent<TG_BuildingOrganizer>();
			currBuilding.AddComponent<TG_Building>();
		}
		currBuilding.name = name;
		// The world position is zeroed and then parented with worldPositionStays false, so the
		// building keeps a zero local offset under the creator until CreateRoof moves it.
		currBuilding.transform.position = new Vector3();
		currBuilding.transform.SetParent(transform, false);

		if (pickIndex == -1)
		{
			GetRandomBuildingIndex();
		}
		else
		{
			chosenIndexBuildingPart = pickIndex;
		}

		// The roof comes first because every later piece reads its scale, position or the saved
		// roofXSize and roofZSize. The mid and left front walls need the front top, and each side
		// wall needs its top piece.
		GameObject roof = CreateRoof(inside);
		GameObject buildingFrontTop = CreateBuildingFrontTop(roof);
		GameObject buildingSideLeftTop = CreateBuildingSideLeftTop(roof);
		GameObject buildingSideRightTop = CreateBuildingSideRightTop(roof);
		GameObject buildingFrontMid = CreateBuildingFrontMid(buildingFrontTop);
		GameObject buildingFrontLeft = CreateBuildingFrontLeft(buildingFrontTop);
		GameObject buildingSideLeft = CreateBuildingSideLeft(buildingSideLeftTop);
		GameObject buildingSideRight = CreateBuildingSideRight(buildingSideRightTop);

		currBuilding.GetComponent<TG_BuildingOrganizer>().roof = roof;

		if (withFences)
		{
			CreateFences(roof);
		}

		if (withBgObjects)
		{
			CreateBgObjects(roof);
		}

		// The building's extent comes from the scaled roof. For example, a roof centred at x 20
		// and 12 wide gives posStart 14, posEnd 26 and posMid 20, all at the roof's y.
		float roofWidth = roof.GetComponent<MeshRenderer>().bounds.size.x;

		float buildingStartX = roof.transform.position.x - roofWidth * 0.5f;
		float buildingEndX = roof.transform.position.x + roofWidth * 0.5f;

		float bldY = roof.transform.position.y;

		//set building pos
		TG_Building building = currBuilding.GetComponent<TG_Building>();
		building.posStart.Set(buildingStartX, bldY);
		building.posEnd.Set(buildingEndX, bldY);
		building.posMid.Set(roof.transform.position.x, bldY);
		// CreateInsideBuilding switches this to true after the call.
		building.insideBuilding = false;

		return currBuilding;
	}

	/// <summary>
	/// Spaces copies of one randomly chosen fence prefab along the roof. It starts half a fence
	/// width in from the left edge and advances half a width per step, so placed fences can
	/// overlap.
	/// </summary>
	public void CreateFences(GameObject roof)
	{
		float roofWidth = roof.GetComponent<MeshRenderer>().bounds.size.x;
		float roofZ = roof.GetComponent<MeshRenderer>().bounds.size.z * 0.5f;

		float startX = roof.transform.position.x - roofWidth * 0.5f;
		float endX = roof.transform.position.x + roofWidth * 0.5f;

		float roofY = roof.transform.position.y;

		// The upper bound is exclusive, so the index falls in 0 to Count-1. At least one fence
		// prefab is required for the indexing below.
		int prefabFenceIndex = Random.Range(0, theme.fencePrefabs.Count);

		string name = theme.fencePrefabs[prefabFenceIndex].name;

		float width = theme.fencePrefabs[prefabFenceIndex].GetComponent<SpriteRenderer>().bounds.size.x;

		startX += width * 0.5f;

		while (startX < endX)
		{
			int chance = Random.Range(0, 10);

			// Each step places a fence with a 6 in 10 chance, and only if a full width still fits
			// before the right edge. For a roof spanning 0 to 6 with 2-wide fences, steps fall at
			// 1, 2, 3 and so on, and only starts below 4 can place one.
			if (chance < 6 && startX + width < endX)
			{
				GameObject fence = TG_ObjectPooler.instance.GetGameObject(name);
				if (fence == null)
				{
					fence = GameObject.Instantiate(theme.fencePrefabs[prefabFenceIndex]);
				}
				fence.name = name;

				// The fence is parented first and then given a world x and y, with world z zero.
				// Its depth is then set locally to half the roof depth.
				fence.transform.SetParent(currBuilding.transform, false);
				Vector3 pos = fence.transform.position;
				pos.x = startX;
				pos.y = roofY;
				pos.z = 0f;
				fence.transform.position = pos;

				//move it in z
				pos = fence.transform.localPosition;
				pos.z = roofZ;
				fence.transform.localPosition = pos;
			}

			startX += width * 0.5f;
		}
	}

	/// <summary>
	/// Unlike fences, this picks a new prefab on every step. It moves half that prefab's width
	/// before the check and half after, so each step advances one full width.
	/// </summary>
	public void CreateBgObjects(GameObject roof)
	{
		float roofWidth = roof.GetComponent<MeshRenderer>().bounds.size.x;
		float roofZ = roof.GetComponent<MeshRenderer>().bounds.size.z * 0.5f;

		float startX = roof.transform.position.x - roofWidth * 0.5f;
		float endX = roof.transform.position.x + roofWidth * 0.5f;

		float roofY = roof.transform.position.y;

		while (startX < endX)
		{
			int chance = Random.Range(0, 10);

			int prefabBgObjIndex = Random.Range(0, theme.bgObjectPrefabs.Count);

			string name = theme.bgObjectPrefabs[prefabBgObjIndex].name;

			float width = theme.bgObjectPrefabs[prefabBgObjIndex].GetComponent<SpriteRenderer>().bounds.size.x;

			startX += width * 0.5f;

			// Places an object with a 2 in 10 chance, only where its whole width fits before the
			// roof's right edge.
			if (chance < 2 && startX + width < endX)
			{
				GameObject bgObj = TG_ObjectPooler.instance.GetGameObject(name);
				if (bgObj == null)
				{
					bgObj = GameObject.Instantiate(theme.bgObjectPrefabs[prefabBgObjIndex]);
				}
				bgObj.name = name;

				bgObj.transform.SetParent(currBuilding.transform, false);
				// Only x is written in world space. The y and z keep the prefab's local offset
				// under the building until z is pushed to 0.3 less than the fence depth.
				Vector3 pos = bgObj.transform.position;
				pos.x = startX;
				bgObj.transform.position = pos;

				//move it in z
				pos = bgObj.transform.localPosition;
				pos.z = roofZ - 0.3f;
				bgObj.transform.localPosition = pos;
			}

			startX += width * 0.5f;
		}
	}

	/// <summary>
	/// Builds an interior by calling CreateBuilding with inside true, so the floor prefab replaces
	/// the roof and no fences or background objects are added.
	/// </summary>
	public GameObject CreateInsideBuilding()
	{
		GameObject building = CreateBuilding(-1, false, false, false, true);
		float deltaYBetweenInsideAndGround = 8f;
		// The top part is started 8 units above the building's y. Its width comes from the first
		// child MeshRenderer found.
		buildingTopCreator.CreateTopBuilding(theme, building, chosenIndexBuildingPart, building.GetComponentInChildren<MeshRenderer>().bounds.size.x, building.transform.position.y + deltaYBetweenInsideAndGround, groundMax);
		currBuilding = building;

		//set building inside
		building.GetComponent<TG_Building>().insideBuilding = true;

		return currBuilding;
	}

	/// <summary>
	/// It has no effect when the tutorial is on. It also has no effect when the game has not
	/// started and an index is already set, so the previous choice is reused.
	/// </summary>
	protected void GetRandomBuildingIndex()
	{
		if (TG_StaticVars.instance.gameStarted || chosenIndexBuildingPart == -1)
		{
			if (TG_StaticVars.instance.tutorialOn == false)
			{
				chosenIndexBuildingPart = UnityEngine.Random.Range(0, theme.groundPrefabs.Count);
			}
		}
	}

	//for precaching on start
	public void CreateAll()
	{
		int count = theme.groundPrefabs.Count;

		for (int i = 0; i < count; i++)
		{
			CreateBuilding(i, true, true, true);
			CreateInsideBuilding();
		}
	}

	protected GameObject CreateRoof(bool inside)
	{
		Debug.Log("Create Roof");
		string name;
		if (inside)
		{
			// The part index is appended to the name, so pieces from different sets stay apart in
			// the pooler even when their prefabs share a name.
			name = theme.groundPrefabs[chosenIndexBuildingPart].floor.name + "_buildingPart" + chosenIndexBuildingPart;
		}
		else
		{
			name = theme.groundPrefabs[chosenIndexBuildingPart].roof.name + "_buildingPart" + chosenIndexBuildingPart;
		}

		GameObject roof = TG_ObjectPooler.instance.GetGameObject(name);
		if (roof == null)
		{
			if (inside)
			{
				roof = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].floor);
			}
			else
			{
				roof = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].roof);
			}
		}
		roof.name = name;

		// The roof must be parented and scaled before GetX runs, because GetX measures the current
		// building's child MeshRenderer.
		roof.transform.SetParent(currBuilding.transform, true);

		Vector3 pos = roof.transform.position;
		pos.Set(0, 0, 0);
		roof.transform.position = pos;

		// The roof is rotated 90 degrees about X. This turns its local Y into depth, which is why
		// ScaleRoof's Y factor of 2 deepens it.
		roof.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));

        ScaleRoof(roof);

		//get position
        if (prevBuilding == null)
        {
			pos.y = TG_StaticVars.instance.groundInitY;
		}
        else
        {
			pos.y = GetY();
		}
		pos.x = GetX();
		pos.z = 0f;
		// Only the building root carries the computed position. The roof is reset to the root's
		// origin just after.
		currBuilding.transform.position = pos;

		pos.Set(0, 0, 0);
		roof.transform.localPosition = pos;

		//save
		MeshRenderer renderer = roof.GetComponent<MeshRenderer>();
		// These are read after the move, so they hold the scaled world size.
		roofXSize = renderer.bounds.size.x;
		roofYSize = renderer.bounds.size.y;
		roofZSize = renderer.bounds.size.z;

		return roof;
	}

    protected void ScaleRoof(GameObject roof)
    {
		// The scale is reset to 1 first so that the measured bounds give the width of one unscaled
		// piece.
		Vector3 roofScale = roof.transform.localScale;
		roofScale.Set(1, 1, 1);
		roof.transform.localScale = roofScale;

		//calculate how many pieces we need to cover the distance
		float pieceWidth = roof.GetComponent<MeshRenderer>().bounds.size.x;

		float diff = 0f;
		// Before the game starts, and in tutorial steps 0 to 2, a fixed span of 10 is used.
		// Otherwise the span is random between groundDistanceMin and groundDistanceMax.
		if (!TG_StaticVars.instance.gameStarted || (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep < 3))
		{
			diff = 10;//max distance between hole parts
		}
		else
		{
			diff = Random.Range(TG_StaticVars.instance.groundDistanceMin,
				TG_StaticVars.instance.groundDistanceMax);
		}

		// For example, a span of 10 with 3-wide pieces gives Ceil(3.33) = 4. The check below turns
		// that into 5, so the roof is 15 wide.
		float scaleX = Mathf.Ceil(diff / pieceWidth);

		//to be odd
		if (scaleX % 2 == 0)
		{
			scaleX++;
		}

		roofScale.x = scaleX;
		// The local Y factor of 2 becomes depth because of the 90 degree X rotation set in
		// CreateRoof.
		roofScale.y = 2f;
		roof.transform.localScale = roofScale;

		//tiled texture is always different
		AutoTileTexture txtr = roof.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			// The tiling is recomputed after every rescale, because the number of pieces changes
			// from one building to the next.
			txtr.RecalculateTextScale();
		}
	}

	/// <summary>
	/// This is only called when prevBuilding exists. It returns either the previous height or a
	/// shifted one, and never goes below groundInitY.
	/// </summary>
	protected float GetY()
	{
        //first pos
        Vector3 pos = currBuilding.transform.position;

		float currY = TG_StaticVars.instance.groundInitY;

        if (prevBuilding != null)
        {
			currY = prevBuilding.transform.position.y;
		}

		//chance to be the same y pos
		int chance = Random.Range(0, 2);

		// There is a 1 in 2 chance to keep the previous building's height.
		if (chance == 0)
        {
			pos.y = currY;
		}
        else
        {
			float diffGround = Random.Range(TG_StaticVars.instance.groundHeightDiffMin, TG_StaticVars.instance.groundHeightDiffMax);
			float groundY = 0f;

			//more chance to be over init y position
			if (currY > TG_StaticVars.instance.groundInitY)
			{
				groundY = currY - diffGround;
			}
			else
			{
				groundY = currY + diffGround;
			}

			if (groundY < TG_StaticVars.instance.groundInitY)
			{
				groundY = TG_StaticVars.instance.groundInitY;
			}

			pos.y = groundY;
		}

        // This overrides the random result, so before the game starts and throughout the tutorial
        // every building sits at groundInitY.
        if (!TG_StaticVars.instance.gameStarted || TG_StaticVars.instance.tutorialOn)
        {
			pos.y = TG_StaticVars.instance.groundInitY;
		}

        return pos.y;
    }

	/// <summary>
	/// The buildings are placed edge to edge plus a gap: the previous x, plus half the previous
	/// width, plus the gap, plus half the current width. Without a measurable previous building,
	/// the current x is kept.
	/// </summary>
	protected float GetX()
    {
		//first pos
		Vector3 pos = currBuilding.transform.position;

		if (prevBuilding != null && prevBuilding.GetComponentInChildren<MeshRenderer>() != null)
		{
			float prevRoofWidth = prevBuilding.GetComponentInChildren<MeshRenderer>().bounds.size.x;
			
			pos = prevBuilding.transform.position;
			pos.x += prevRoofWidth * 0.5f;

			float diff = 0f;
			
			// The gap is random only once the game has started. The tutorial then forces 0 for
			// steps 0 to 2 and 7 from step 3 on.
			if (TG_StaticVars.instance.gameStarted)
            {
				diff += Random.Range(TG_StaticVars.instance.groundGapRangeMin, TG_StaticVars.instance.groundGapRangeMax);
			}

			if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep < 3)
			{
				diff = 0f;
			}

			if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep >= 3)
			{
				diff = 7f;
			}

			pos.x += diff;

			float currRoofWidth = currBuilding.GetComponentInChildren<MeshRenderer>().bounds.size.x;

			// For example, a previous building at x 10 that is 12 wide, a gap of 3 and a current
			// width of 15 gives 10 + 6 + 3 + 7.5 = 26.5.
			pos.x += currRoofWidth * 0.5f;
		}

		return pos.x;
	}

	protected GameObject CreateBuildingFrontTop(GameObject roof)
    {
		string name = theme.groundPrefabs[chosenIndexBuildingPart].frontTop.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject frontTop = TG_ObjectPooler.instance.GetGameObject(name);
        if (frontTop == null)
        {
			frontTop = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontTop);
		}
		frontTop.name = name;

		frontTop.transform.SetParent(currBuilding.transform, false);

		frontTop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

		Vector3 frontTopScale = frontTop.transform.localScale;
        
		// The front top copies the roof's X scale so that its tiles span the same width as the
		// roof.
		frontTopScale.Set(roof.transform.localScale.x, 1f, 1f);

		frontTop.transform.localScale = frontTopScale;

		//set pos
		float height = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = frontTop.transform.position;
		pos.x = roof.transform.position.x;
		// It is dropped by half its height so that its top edge meets the roof's y.
		pos.y = roof.transform.position.y - height * 0.5f;
		// The negative half roof depth puts it on the front face of the roof.
		pos.z = roofZSize * -0.5f;
		frontTop.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = frontTop.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return frontTop;
	}

	protected GameObject CreateBuildingSideLeftTop(GameObject roof)
    {
		string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject sideLeftTop = TG_ObjectPooler.instance.GetGameObject(name);
		if (sideLeftTop == null)
		{
			sideLeftTop = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft);
		}
		sideLeftTop.name = name;

		sideLeftTop.transform.SetParent(currBuilding.transform, false);

		// The 90 degree Y rotation turns the piece sideways. Its X scale takes the roof's local Y
		// (depth), so it covers the roof's depth.
		sideLeftTop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
		Vector3 scale = sideLeftTop.transform.localScale;
		scale.Set(roof.transform.localScale.y, 1f, 1f);
		sideLeftTop.transform.localScale = scale;

		//set pos
		float height = sideLeftTop.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = sideLeftTop.transform.position;
		// It sits on the roof's left edge, using the saved roofXSize.
		pos.x = roof.transform.position.x + roofXSize * -0.5f;
		pos.y = roof.transform.position.y - height * 0.5f;
		pos.z = roof.transform.position.z;
		sideLeftTop.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = sideLeftTop.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return sideLeftTop;
	}

	protected GameObject CreateBuildingSideLeft(GameObject sideLeftTop)
    {
		string name = theme.groundPrefabs[chosenIndexBuildingPart].sideLeft.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject sideLeft = TG_ObjectPooler.instance.GetGameObject(name);
		if (sideLeft == null)
		{
			sideLeft = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideLeft);
		}
		sideLeft.name = name;

		sideLeft.transform.SetParent(currBuilding.transform, false);

		sideLeft.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));

		//calculate how many pieces are needed to reach the bottom of the screen
		float height = currBuilding.transform.position.y - groundMin.y;

		Vector3 scale = sideLeft.transform.localScale;
		scale.Set(1f, 1f, 1f);
		sideLeft.transform.localScale = scale;
		float pieceHeight = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;

		// The piece count is rounded up so the wall reaches at least the screen bottom. For
		// example, y 2, bottom -8 and 3-unit pieces give Ceil(10 / 3) = 4 pieces, 12 units tall.
		scale.y = UnityEngine.Mathf.Ceil(height / pieceHeight);
		scale.x = sideLeftTop.transform.localScale.x;
		scale.z = sideLeftTop.transform.localScale.z;
		sideLeft.transform.localScale = scale;

		//set pos
		float topHeight = sideLeftTop.GetComponent<MeshRenderer>().bounds.size.y;
		// The height is measured again after scaling so that the wall's top edge meets the bottom
		// of its top piece.
		pieceHeight = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = sideLeft.transform.position;
		pos.x = sideLeftTop.transform.position.x;
		pos.y = sideLeftTop.transform.position.y - topHeight * 0.5f - pieceHeight * 0.5f;
		pos.z = sideLeftTop.transform.position.z;
		sideLeft.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = sideLeft.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return sideLeft;
	}

	protected GameObject CreateBuildingSideRightTop(GameObject roof)
    {
		string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject sideRightTop = TG_ObjectPooler.instance.GetGameObject(name);
		if (sideRightTop == null)
		{
			sideRightTop = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight);
		}
		sideRightTop.name = name;

		sideRightTop.transform.SetParent(currBuilding.transform, false);

		// This mirrors the left top piece, turned 270 degrees about Y and placed on the roof's
		// right edge.
		sideRightTop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));

		Vector3 scale = sideRightTop.transform.localScale;

		scale.Set(roof.transform.localScale.y, 1f, 1f);

		sideRightTop.transform.localScale = scale;

		//set pos
		float height = sideRightTop.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = sideRightTop.transform.position;
		pos.x = roof.transform.position.x + roofXSize * 0.5f;
		pos.y = roof.transform.position.y - height * 0.5f;
		pos.z = roof.transform.position.z;
		sideRightTop.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = sideRightTop.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return sideRightTop;
	}

	protected GameObject CreateBuildingSideRight(GameObject sideRightTop)
	{
		string name = theme.groundPrefabs[chosenIndexBuildingPart].sideRight.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject sideRight = TG_ObjectPooler.instance.GetGameObject(name);
		if (sideRight == null)
		{
			sideRight = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideRight);
		}
		sideRight.name = name;

		sideRight.transform.SetParent(currBuilding.transform, false);

		sideRight.transform.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));


		//calculate how many pieces are needed to reach the bottom of the screen
		float height = currBuilding.transform.position.y - groundMin.y;

		Vector3 scale = sideRight.transform.localScale;
		scale.Set(1f, 1f, 1f);
		sideRight.transform.localScale = scale;
		float pieceHeight = sideRight.GetComponent<MeshRenderer>().bounds.size.y;

		scale.y = Mathf.Ceil(height / pieceHeight);
		scale.x = sideRightTop.transform.localScale.x;
		scale.z = sideRightTop.transform.localScale.z;
		sideRight.transform.localScale = scale;

		//set pos
		float topHeight = sideRightTop.GetComponent<MeshRenderer>().bounds.size.y;
		pieceHeight = sideRight.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = sideRight.transform.position;
		pos.x = sideRightTop.transform.position.x;
		pos.y = sideRightTop.transform.position.y - topHeight * 0.5f - pieceHeight * 0.5f;
		pos.z = sideRightTop.transform.position.z;
		sideRight.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = sideRight.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return sideRight;
	}

	protected GameObject CreateBuildingFrontMid(GameObject frontTop)
	{
		string name = theme.groundPrefabs[chosenIndexBuildingPart].frontMid.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject bottomPart = TG_ObjectPooler.instance.GetGameObject(name);
		if (bottomPart == null)
		{
			bottomPart = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontMid);
		}
		bottomPart.name = name;

		bottomPart.transform.SetParent(currBuilding.transform, false);

		Vector3 bottomPartScale = bottomPart.transform.localScale;
		// The middle wall is one piece narrower than the front top. Together with the 0.5 shift
		// below, this leaves room for the one-piece left wall. For example, with one-unit pieces
		// at scale 5, the left wall covers -2.5 to -1.5 and the middle covers -1.5 to 2.5.
		bottomPartScale.x = frontTop.transform.localScale.x - 1f;
		bottomPartScale.y = 1f;
		bottomPartScale.z = 1f;
		bottomPart.transform.localScale = bottomPartScale;

		//calculate how many pieces of height are needed to reach the bottom of the screen
		float height = currBuilding.transform.position.y - groundMin.y;
		float pieceHeight = bottomPart.GetComponent<MeshRenderer>().bounds.size.y;

		// It is stretched down in whole pieces until it reaches the screen bottom captured in
		// Start.
		bottomPartScale.y = Mathf.Ceil(height / pieceHeight);
		bottomPart.transform.localScale = bottomPartScale;

		//set pos
		float topHeight = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
		pieceHeight = bottomPart.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = bottomPart.transform.position;
		pos.x = frontTop.transform.position.x + 0.5f;
		pos.y = frontTop.transform.position.y - topHeight*0.5f - pieceHeight*0.5f;
		pos.z = frontTop.transform.position.z;
		bottomPart.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = bottomPart.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}
		return bottomPart;
	}

	protected GameObject CreateBuildingFrontLeft(GameObject frontTop)
    {
		string name = theme.groundPrefabs[chosenIndexBuildingPart].frontLeft.name + "_buildingPart" + chosenIndexBuildingPart;

		GameObject bottomPart = TG_ObjectPooler.instance.GetGameObject(name);
		if (bottomPart == null)
		{
			bottomPart = GameObject.Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontLeft);
		}
		bottomPart.name = name;

		bottomPart.transform.SetParent(currBuilding.transform, false);

		Vector3 bottomPartScale = bottomPart.transform.localScale;
		// The left wall is exactly one piece wide, and only its height is stretched.
		bottomPartScale.x = 1f;
		bottomPartScale.y = 1f;
		bottomPartScale.z = 1f;
		bottomPart.transform.localScale = bottomPartScale;

		//calculate how many pieces of height are needed to reach the bottom of the screen
		float height = currBuilding.transform.position.y - groundMin.y;
		float pieceHeight = bottomPart.GetComponent<MeshRenderer>().bounds.size.y;

		bottomPartScale.y = Mathf.Ceil(height / pieceHeight);
		bottomPart.transform.localScale = bottomPartScale;

		//set pos
		float topHeight = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
		float topWidth = frontTop.GetComponent<MeshRenderer>().bounds.size.x;
		pieceHeight = bottomPart.GetComponent<MeshRenderer>().bounds.size.y;
		Vector3 pos = bottomPart.transform.position;
		// The wall is placed at the front top's left edge, shifted by 0.5 so that a one-unit piece
		// lines up with that edge.
		pos.x = frontTop.transform.position.x - topWidth * 0.5f + 0.5f;
		pos.y = frontTop.transform.position.y - topHeight * 0.5f - pieceHeight * 0.5f;
		pos.z = frontTop.transform.position.z;
		bottomPart.transform.position = pos;

		//tiled texture is always different
		AutoTileTexture txtr = bottomPart.GetComponent<AutoTileTexture>();
		if (txtr != null)
		{
			txtr.RecalculateTextScale();
		}

		return bottomPart;
	}
}
