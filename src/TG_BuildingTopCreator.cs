/*
 * Builds the upper shell of a building from pooled or newly instantiated theme pieces, all
 * parented under one container object that the caller gets back. CreateTopBuilding stores its
 * arguments in fields, then the roof is scaled and measured first, because its cached sizes and
 * the container's final height drive every later piece. Each later piece is placed from the one
 * made before it: top bands hang below the roof, front and side panels below those bands, bottom
 * bands below the panels, and the ceiling below the front bottom band. Inside walls, lamps and
 * glass are then spread across the ceiling's width, down to the lower building's height.
 */
using UnityEngine;

public class TG_BuildingTopCreator : MonoBehaviour
{
    /// <summary>
    /// Theme supplying the piece prefabs; its groundPrefabs list is indexed by
    /// chosenIndexBuildingPart in every helper.
    /// </summary>
    private TG_Theme theme;

    private int chosenIndexBuildingPart;  //거대한 건물 조각을 여러개 사용. 거기서 하나 고르기위한 인덱스
    /// <summary>
    /// Lower building this top sits over; its X sets the container's X, and its Y is the floor for
    /// the inside walls and glass.
    /// </summary>
    private GameObject botBuilding;

    /// <summary>
    /// Wanted roof span along X; ScaleRoof rounds it up to a whole, odd number of roof pieces.
    /// </summary>
    private float roofLength;
    /// <summary>
    /// Lowest height the container may take, and the base from which panel heights are measured as
    /// container Y minus startY.
    /// </summary>
    private float startY;
    /// <summary>
    /// Only its Y is read: if the ground reaches startY or higher, the container is lifted two
    /// units above it.
    /// </summary>
    private Vector3 groundMax;

    //회전 유지해야함
    private GameObject currBuilding;

    /// <summary>
    /// World bounds of the roof, cached by CreateRoof after the container has moved; X places the
    /// side pieces at the roof's two ends, and Z puts the front pieces and the inside walls on
    /// opposite faces.
    /// </summary>
    private float roofXSize;
    private float roofYSize;
    private float roofZSize;

    /// <summary>
    /// Fields are set before any Create call because every helper reads them instead of taking
    /// parameters. The order of calls below is required, since each helper measures and positions
    /// against the object returned by the one before it.
    /// </summary>
    public GameObject CreateTopBuilding(TG_Theme theme, GameObject botBuilding, int chosenIndexBuildingPart, float roofLength, float startY, Vector3 groundMax)
    {

        this.theme = theme;
        this.chosenIndexBuildingPart = chosenIndexBuildingPart;
        this.roofLength = roofLength;
        this.startY = startY;
        this.groundMax = groundMax;
        this.botBuilding = botBuilding;

        // The lookup name is also assigned as the object's name, so a new empty object carries the
        // same name as a pooled one.
        string name = "BuildingTop_" + theme.id;
        currBuilding = TG_ObjectPooler.instance.GetGameObject(name);
        if (currBuilding == null)
        {
            currBuilding = new GameObject();
        }
        currBuilding.name = name;

        // Position is zeroed before parenting; with worldPositionStays false it becomes the local
        // position, and CreateRoof sets the real position later.
        currBuilding.transform.position = new Vector3(0, 0, 0);
        currBuilding.transform.SetParent(transform, false);

        // Roof first: it fixes the container height and fills roofXSize, roofYSize and roofZSize,
        // which the next pieces read.
        GameObject roof = CreateRoof();

        GameObject frontTop = CreateBuildingFrontTop(roof);
        GameObject sideLeftTop = CreateBuildingSideLeftTop(roof);
        GameObject sideRightTop = CreateBuildingSideRightTop(roof);

        // Panels fill the height between startY and the container, each directly below its top
        // band.
        GameObject frontMid = CreateBuildingFrontMid(frontTop);
        GameObject frontLeft = CreateBuildingFrontLeft(frontTop);
        GameObject sideLeft = CreateBuildingSideLeft(sideLeftTop);
        GameObject sideRight = CreateBuildingSideRight(sideRightTop);

        // Bottom bands sit under the panels, so the panels must be placed first.
        GameObject frontBot = CreateBuildingFrontBot(roof, frontMid);
        GameObject sideLeftBot = CreateBuildingSideLeftBot(roof, sideLeft);
        GameObject sideRightBot = CreateBuildingSideRightBot(roof, sideRight);

        // The ceiling is a second roof piece placed at the bottom edge of the front bottom band.
        GameObject ceiling = CreateCeiling(roof, frontBot);

        // These three read only the ceiling and botBuilding and spread their content across the
        // ceiling's X width.
        CreateInsideWalls(ceiling);
        CreateLamps(ceiling);
        CreateGlass(ceiling);

        return currBuilding;
    }

    /// <summary>
    /// Gets the roof, scales it, then moves the whole container to its final height and caches the
    /// roof's world bounds. Height rule: startY 10 with ground Y 6 keeps Y at 10; ground Y 12
    /// raises it to 14.
    /// </summary>
    protected GameObject CreateRoof()
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].roof.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject roof = TG_ObjectPooler.instance.GetGameObject(name);
        if (roof == null)
        {
            roof = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].roof);
        }
        roof.name = name;

        roof.transform.SetParent(currBuilding.transform, false);

        // The roof is put at the world origin; moving the container afterwards carries it along.
        Vector3 temp = roof.transform.position;
        temp.Set(0, 0, 0);
        roof.transform.position = temp;

        // 90 degrees about X lays the piece flat, so its local Y scale runs along world Z, the
        // depth.
        roof.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        ScaleRoof(roof);

        if (groundMax.y < startY)
        {
            temp.y = startY;
        }
        else
        {
            temp.y = groundMax.y + 2;
        }
        // Container X follows the lower building, and Z is pinned at 0.
        temp.x = botBuilding.transform.position.x;
        temp.z = 0;
        currBuilding.transform.position = temp;

        // Bounds are read only after the container has moved, so they reflect the final scale and
        // position.
        MeshRenderer mesh = roof.GetComponent<MeshRenderer>();
        roofXSize = mesh.bounds.size.x;
        roofYSize = mesh.bounds.size.y;
        roofZSize = mesh.bounds.size.z;

        return roof;
    }

    /// <summary>
    /// Scale is reset to one first so the measured width is that of a single piece. Example:
    /// roofLength 23 and piece width 4 give Ceil(5.75) = 6, which is even and becomes 7; roofLength
    /// 20 gives 5 and stays 5.
    /// </summary>
    protected void ScaleRoof(GameObject roof)
    {
        Vector3 temp = roof.transform.localScale;
        temp.Set(1, 1, 1);
        roof.transform.localScale = temp;

        float pieceWidth = roof.GetComponent<MeshRenderer>().bounds.size.x;

        float scaleX = Mathf.Ceil(roofLength / pieceWidth);

        //벽을 짝수로 맞추는게 귀찮아서
        if (scaleX % 2 == 0)
        {
            scaleX += 1;
        }
        temp.x = scaleX;

        // Y scale 2 doubles the depth; the side pieces copy this value as their X scale to span
        // the same depth.
        temp.y = 2;

        roof.transform.localScale = temp;

        // Texture tiling is recomputed after the final scale when the component exists; every
        // piece below does the same.
        AutoTileTexture autoScale = roof.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }
    }

    /// <summary>
    /// Uses the frontTop prefab again as a band under the front middle panel, with the roof's X
    /// scale. Its Y is the panel's bottom edge minus half its own height, and its Z is minus half
    /// the roof depth, the front face.
    /// </summary>
    protected GameObject CreateBuildingFrontBot(GameObject roof, GameObject frontMid)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].frontTop.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontBot = TG_ObjectPooler.instance.GetGameObject(name);
        if (frontBot == null)
        {
            frontBot = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontTop);
        }
        frontBot.name = name;

        frontBot.transform.SetParent(currBuilding.transform, false);
        frontBot.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Vector3 temp = frontBot.transform.localScale;
        temp.Set(roof.transform.localScale.x, 1, 1);
        frontBot.transform.localScale = temp;

        // frontMid must already be positioned, since its center and height fix this band's top
        // edge.
        float frontMidSizeY = frontMid.GetComponent<MeshRenderer>().bounds.size.y;
        float frontBotSizeY = frontBot.GetComponent<MeshRenderer>().bounds.size.y;

        temp = frontBot.transform.position;
        temp.x = roof.transform.position.x;
        temp.y = frontMid.transform.position.y - frontMidSizeY * 0.5f - frontBotSizeY * 0.5f;
        temp.z = roofZSize * -0.5f;
        frontBot.transform.position = temp;

        AutoTileTexture autoScale = frontBot.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return frontBot;
    }

    /// <summary>
    /// Same pattern as the front bottom band for the left end: the sideTopLeft prefab, turned 90
    /// degrees about Y so its X runs along the depth, scaled to the roof's Y scale, placed at the
    /// roof's left end just under the left panel.
    /// </summary>
    protected GameObject CreateBuildingSideLeftBot(GameObject roof, GameObject sideLeft)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideLeftBot = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideLeftBot == null)
        {
            sideLeftBot = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft);
        }
        sideLeftBot.name = name;

        sideLeftBot.transform.SetParent(currBuilding.transform, false);
        sideLeftBot.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        Vector3 temp = sideLeftBot.transform.localScale;
        temp.Set(roof.transform.localScale.y, 1, 1);
        sideLeftBot.transform.localScale = temp;

        float sideLeftBotSizeY = sideLeftBot.GetComponent<MeshRenderer>().bounds.size.y;
        float sideLeftSizeY = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideLeftBot.transform.position;
        // Left end of the roof in world X, from the cached roof width.
        temp.x = roof.transform.position.x + roofXSize * -0.5f;
        temp.y = sideLeft.transform.position.y - sideLeftBotSizeY * 0.5f - sideLeftSizeY * 0.5f;
        temp.z = roof.transform.position.z; ;
        sideLeftBot.transform.position = temp;

        AutoTileTexture autoScale = sideLeftBot.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideLeftBot;
    }

    /// <summary>
    /// Mirror of the left bottom band: turned 270 degrees about Y and placed at the roof's right
    /// end, half roofXSize to the right.
    /// </summary>
    protected GameObject CreateBuildingSideRightBot(GameObject roof, GameObject sideRight)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideRightBot = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideRightBot == null)
        {
            sideRightBot = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight);
        }
        sideRightBot.name = name;

        sideRightBot.transform.SetParent(currBuilding.transform, false);
        sideRightBot.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        Vector3 temp = sideRightBot.transform.localScale;
        temp.Set(roof.transform.localScale.y, 1, 1);
        sideRightBot.transform.localScale = temp;

        float sideRightBotSizeY = sideRightBot.GetComponent<MeshRenderer>().bounds.size.y;
        float sideRightSizeY = sideRight.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideRightBot.transform.position;
        temp.x = roof.transform.position.x + roofXSize * 0.5f;
        temp.y = sideRight.transform.position.y - sideRightBotSizeY * 0.5f - sideRightSizeY * 0.5f;
        temp.z = roof.transform.position.z; ;
        sideRightBot.transform.position = temp;

        AutoTileTexture autoScale = sideRightBot.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideRightBot;
    }

    /// <summary>
    /// Fetches another roof piece under the same pool name as the roof; 270 degrees about X instead
    /// of 90 flips it relative to the roof. It copies the roof's scale, so its width matches, and
    /// its Y is the bottom edge of the front bottom band, at the roof's X and Z.
    /// </summary>
    protected GameObject CreateCeiling(GameObject roof, GameObject frontBot)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].roof.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject roofCopy = TG_ObjectPooler.instance.GetGameObject(name);
        if (roofCopy == null)
        {
            roofCopy = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].roof);
        }
        roofCopy.name = name;

        roofCopy.transform.SetParent(currBuilding.transform, false);

        roofCopy.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));

        Vector3 temp = roof.transform.localScale;
        roofCopy.transform.localScale = temp;

        temp = roofCopy.transform.position;

        float frontBotSizeY = frontBot.GetComponent<MeshRenderer>().bounds.size.y;

        temp.y = frontBot.transform.position.y - frontBotSizeY * 0.5f;
        temp.x = roof.transform.position.x;
        temp.z = roof.transform.position.z;

        roofCopy.transform.position = temp;

        AutoTileTexture autoScale = roofCopy.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return roofCopy;
    }

    /// <summary>
    /// Walks from the ceiling's left edge to its right edge, placing one lampPlayer and one
    /// lampWall at each stop at the ceiling's height. The first stop is 1 to 5 units in, then each
    /// step is 5 to 10 units. Example: a ceiling from X 0 to 20 with draws 3, 7, 6 and 8 gives
    /// stops 3, 10 and 16, and 24 ends the loop. A ceiling narrower than the first offset gets no
    /// lamps.
    /// </summary>
    protected void CreateLamps(GameObject ceiling)
    {
        float ceilingSizeX = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
        float xLeft = ceiling.transform.position.x - ceilingSizeX * 0.5f;
        float xRight = ceiling.transform.position.x + ceilingSizeX * 0.5f;
        float y = ceiling.transform.position.y;

        xLeft += Random.Range(1.0f, 5.0f);
        for (; xLeft < xRight; xLeft += Random.Range(5.0f, 10.0f))
        {
            string name = TG_StaticVars.instance.lampPlayerPrefab.name;
            GameObject lampPlayer = TG_ObjectPooler.instance.GetGameObject(name);
            if (lampPlayer == null)
            {
                lampPlayer = Instantiate(TG_StaticVars.instance.lampPlayerPrefab);
            }
            lampPlayer.name = name;

            name = TG_StaticVars.instance.lampWallPrefab.name;
            GameObject lampWall = TG_ObjectPooler.instance.GetGameObject(name);
            if (lampWall == null)
            {
                lampWall = Instantiate(TG_StaticVars.instance.lampWallPrefab);
            }
            lampWall.name = name;

            lampPlayer.transform.SetParent(currBuilding.transform, false);
            lampWall.transform.SetParent(currBuilding.transform, false);

            // Both lamps get the same world spot at Z 0; only lampPlayer is then moved to local Z
            // 3.
            Vector3 temp = lampPlayer.transform.position;
            temp.x = xLeft;
            temp.y = y;
            temp.z = 0;

            lampPlayer.transform.position = temp;
            lampWall.transform.position = temp;

            temp = lampPlayer.transform.localPosition;
            temp.z = 3;
            lampPlayer.transform.localPosition = temp;
        }
    }

    /// <summary>
    /// Places two thin panes at the two X ends of the ceiling, scaled in Y to the distance from
    /// botBuilding up to the ceiling and in Z to the roof depth. X scale 0.1 is the thickness, and
    /// each pane is moved half of that inward from its edge.
    /// </summary>
    protected void CreateGlass(GameObject ceiling)
    {
        float ceilingSizeX = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
        float xLeft = ceiling.transform.position.x - ceilingSizeX * 0.5f;
        float xRight = ceiling.transform.position.x + ceilingSizeX * 0.5f;

        // Height is ceiling Y minus botBuilding Y, and y is the midpoint: ceiling 14 over bottom 2
        // gives height 12 centered at 8.
        float sizeY = ceiling.transform.position.y - botBuilding.transform.position.y; ;
        float y = botBuilding.transform.position.y + sizeY * 0.5f;

        float sizeX = 0.1f;
        float sizeZ = roofZSize;

        string name = TG_StaticVars.instance.glassPrefab.name;
        GameObject glassLeft = TG_ObjectPooler.instance.GetGameObject(name);
        if (glassLeft == null)
        {
            glassLeft = Instantiate(TG_StaticVars.instance.glassPrefab);
        }
        glassLeft.name = name;

        // Same pool name as the left pane; the second lookup gives a second object.
        name = TG_StaticVars.instance.glassPrefab.name;
        GameObject glassRight = TG_ObjectPooler.instance.GetGameObject(name);
        if (glassRight == null)
        {
            glassRight = Instantiate(TG_StaticVars.instance.glassPrefab);
        }
        glassRight.name = name;

        glassLeft.transform.SetParent(currBuilding.transform, false);
        glassRight.transform.SetParent(currBuilding.transform, false);

        Vector3 temp = glassLeft.transform.localScale;
        temp.Set(sizeX, sizeY, sizeZ);
        glassLeft.transform.localScale = temp;
        glassRight.transform.localScale = temp;

        temp = glassLeft.transform.position;
        temp.x = xLeft + sizeX * 0.5f;
        temp.y = y;
        temp.z = 0;
        glassLeft.transform.position = temp;

        temp.x = xRight - sizeX * 0.5f;
        glassRight.transform.position = temp;
    }

    /// <summary>
    /// Lines the back face, Z plus half the roof depth, with wall pieces picked at random from
    /// insideWalls, each scaled to the height between botBuilding and the ceiling and laid left to
    /// right across the ceiling width. Every piece but the last is stepped by the first piece's
    /// scaled width; the last uses prefab 0 and is stretched in X to fill what remains.
    /// </summary>
    protected void CreateInsideWalls(GameObject ceiling)
    {

        int prefabsCount = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls.Count;
        // Integer Random.Range excludes the upper bound, so any drawn index is in range; an empty
        // list leaves no valid index.
        int prefabIndex = Random.Range(0, prefabsCount);

        string name = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[prefabIndex].name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject wallCopy = TG_ObjectPooler.instance.GetGameObject(name);
        if (wallCopy == null)
        {
            wallCopy = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[prefabIndex]);
        }
        wallCopy.name = name;

        wallCopy.transform.SetParent(currBuilding.transform, false);

        // Scale one before measuring, so wallHeight is the unscaled height; GetComponentInChildren
        // lets the mesh sit on a child.
        Vector3 temp = wallCopy.transform.localScale;
        temp.Set(1, 1, 1);
        wallCopy.transform.localScale = temp;


        float buildingHeight = ceiling.transform.position.y - botBuilding.transform.position.y;
        float wallHeight = wallCopy.GetComponentInChildren<MeshRenderer>().bounds.size.y;
        // Uniform scale so the wall fills the height: building height 12 and wall height 4 give
        // scale 3.
        float scale = buildingHeight / wallHeight;

        temp = wallCopy.transform.localScale;
        temp.Set(scale, scale, 1);
        wallCopy.transform.localScale = temp;


        float ceilingSize = ceiling.GetComponent<MeshRenderer>().bounds.size.x;
        float wallWidth = wallCopy.GetComponentInChildren<MeshRenderer>().bounds.size.x;
        // Example: a ceiling 20 wide and a scaled wall 6 wide give Ceil(3.33) = 4 copies.
        int totalCopies = Mathf.CeilToInt(ceilingSize / wallWidth);

        // The first center is half a wall in from the ceiling's left edge; currX counts the width
        // already covered.
        float x = ceiling.transform.position.x - ceilingSize * 0.5f + wallWidth * 0.5f;
        float currX = 0;

        for (int i = 0; i < totalCopies; i++)
        {
            if (i > 0)
            {
                prefabIndex = Random.Range(0, prefabsCount);
                // The last copy always uses prefab 0, whose width is measured afresh below.
                if (i == totalCopies - 1)
                {
                    prefabIndex = 0;
                }
                name = theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[prefabIndex].name + "_buildingPart" + chosenIndexBuildingPart;
                wallCopy = TG_ObjectPooler.instance.GetGameObject(name);
                if (wallCopy == null)
                {
                    wallCopy = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].insideWalls[prefabIndex]);
                }
                wallCopy.name = name;
                wallCopy.transform.SetParent(currBuilding.transform, false);

                if (i == totalCopies - 1)
                {
                    // Trace for width 20 and walls 6 wide: after three copies currX is 18, so the
                    // last must cover 2; if prefab 0 is 2 wide at scale one, restScale is 1. Its
                    // height keeps the shared scale.
                    temp.Set(1, 1, 1);
                    wallCopy.transform.localScale = temp;

                    float lastWallCurrSizeX = wallCopy.GetComponentInChildren<MeshRenderer>().bounds.size.x;
                    float restOfSize = ceilingSize - currX;
                    float restScale = restOfSize / lastWallCurrSizeX;

                    temp.Set(restScale, scale, 1);
                }
                else
                {
                    temp = wallCopy.transform.localScale;
                    temp.Set(scale, scale, 1);
                }
                wallCopy.transform.localScale = temp;
            }

            // A single copy stays where it starts.
            if (i > 0 && i == totalCopies - 1)
            {
                // The last center moves from the previous one by half a full wall plus half its
                // own trimmed width; in the trace, 15 + 3 + 1 = 19, so it covers 18 to 20.
                x += wallWidth * 0.5f;
                x += wallCopy.GetComponentInChildren<MeshRenderer>().bounds.size.x * 0.5f;
            }
            else if (i > 0)
            {
                // Middle copies step one full wall width: centers 3, 9 and 15 from the left edge
                // in the trace.
                x += wallWidth;
            }

            // temp held the scale and is reused here for the position.
            temp.x = x;
            // Centered halfway up the building, on the back face opposite the front pieces.
            temp.y = botBuilding.transform.position.y + buildingHeight * 0.5f;
            temp.z = roofZSize * 0.5f;
            wallCopy.transform.position = temp;

            currX += wallWidth;
        }

    }


    /// <summary>
    /// Band directly under the roof on the front face: the frontTop prefab, scaled in X to the
    /// roof's piece count, its top edge at the roof's Y and its Z at minus half the roof depth. The
    /// front panels and the front bottom band are measured from it.
    /// </summary>
    protected GameObject CreateBuildingFrontTop(GameObject roof)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].frontTop.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontTop = TG_ObjectPooler.instance.GetGameObject(name);
        if (frontTop == null)
        {
            frontTop = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontTop);
        }
        frontTop.name = name;

        frontTop.transform.SetParent(currBuilding.transform, false);
        frontTop.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Vector3 temp = frontTop.transform.localScale;
        temp.Set(roof.transform.localScale.x, 1, 1);
        frontTop.transform.localScale = temp;

        float frontTopSizeY = frontTop.GetComponent<MeshRenderer>().bounds.size.y;

        temp = frontTop.transform.position;
        temp.x = roof.transform.position.x;
        temp.y = roof.transform.position.y - frontTopSizeY * 0.5f;
        temp.z = roofZSize * -0.5f;
        frontTop.transform.position = temp;

        AutoTileTexture autoScale = frontTop.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return frontTop;
    }

    /// <summary>
    /// Band under the roof's left end: the sideTopLeft prefab turned 90 degrees about Y, X scale
    /// copied from the roof's Y scale so it spans the roof depth, placed at the roof's left end
    /// with its top edge at the roof's Y.
    /// </summary>
    protected GameObject CreateBuildingSideLeftTop(GameObject roof)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideLeftTop = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideLeftTop == null)
        {
            sideLeftTop = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopLeft);
        }
        sideLeftTop.name = name;

        sideLeftTop.transform.SetParent(currBuilding.transform, false);
        sideLeftTop.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        Vector3 temp = sideLeftTop.transform.localScale;
        temp.Set(roof.transform.localScale.y, 1, 1);
        sideLeftTop.transform.localScale = temp;

        float sideLeftTopSizeY = sideLeftTop.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideLeftTop.transform.position;
        temp.x = roof.transform.position.x + roofXSize * -0.5f;
        temp.y = roof.transform.position.y - sideLeftTopSizeY * 0.5f;
        temp.z = roof.transform.position.z;
        sideLeftTop.transform.position = temp;

        AutoTileTexture autoScale = sideLeftTop.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideLeftTop;
    }

    /// <summary>
    /// Panel under the left top band that fills the height from startY to the container in whole
    /// piece repeats.
    /// </summary>
    protected GameObject CreateBuildingSideLeft(GameObject sideLeftTop)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideLeft = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideLeft == null)
        {
            sideLeft = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideLeft);
        }
        sideLeft.name = name;

        sideLeft.transform.SetParent(currBuilding.transform, false);
        sideLeft.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        Vector3 temp = sideLeft.transform.localScale;
        temp.Set(1, 1, 1);
        sideLeft.transform.localScale = temp;

        // Example: container at Y 14, startY 4, piece height 3: 10 / 3 rounds up to 4, a 12-tall
        // panel reaching 2 below startY. When the container sits exactly at startY the height is
        // 0, and so is the Y scale.
        float currYSize = currBuilding.transform.position.y - startY;
        float sideLeftSizeY = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;
        temp.y = Mathf.Ceil(currYSize / sideLeftSizeY);
        // X and Z come from the top band so the panel spans the same depth.
        temp.x = sideLeftTop.transform.localScale.x;
        temp.z = sideLeftTop.transform.localScale.z;
        sideLeft.transform.localScale = temp;

        // Heights are measured again after scaling so the panel's top edge meets the band's bottom
        // edge.
        float sideLeftTopSizeY = sideLeftTop.GetComponent<MeshRenderer>().bounds.size.y;
        sideLeftSizeY = sideLeft.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideLeft.transform.position;
        temp.x = sideLeftTop.transform.position.x;
        temp.y = sideLeftTop.transform.position.y - sideLeftTopSizeY * 0.5f - sideLeftSizeY * 0.5f;
        temp.z = sideLeftTop.transform.position.z; ;
        sideLeft.transform.position = temp;

        AutoTileTexture autoScale = sideLeft.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideLeft;
    }

    /// <summary>
    /// Mirror of the left top band: turned 270 degrees about Y and placed at the roof's right end.
    /// </summary>
    protected GameObject CreateBuildingSideRightTop(GameObject roof)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideRightTop = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideRightTop == null)
        {
            sideRightTop = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideTopRight);
        }
        sideRightTop.name = name;

        sideRightTop.transform.SetParent(currBuilding.transform, false);
        sideRightTop.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        Vector3 temp = sideRightTop.transform.localScale;
        temp.Set(roof.transform.localScale.y, 1, 1);
        sideRightTop.transform.localScale = temp;

        float sideRightTopSizeY = sideRightTop.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideRightTop.transform.position;
        temp.x = roof.transform.position.x + roofXSize * 0.5f;
        temp.y = roof.transform.position.y - sideRightTopSizeY * 0.5f;
        temp.z = roof.transform.position.z;
        sideRightTop.transform.position = temp;

        AutoTileTexture autoScale = sideRightTop.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideRightTop;
    }

    /// <summary>
    /// Mirror of the left panel under the right top band; its height uses the same Ceil rule.
    /// </summary>
    protected GameObject CreateBuildingSideRight(GameObject sideRightTop)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].sideRight.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject sideRight = TG_ObjectPooler.instance.GetGameObject(name);
        if (sideRight == null)
        {
            sideRight = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].sideRight);
        }
        sideRight.name = name;

        sideRight.transform.SetParent(currBuilding.transform, false);
        sideRight.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));

        Vector3 temp = sideRight.transform.localScale;
        temp.Set(1, 1, 1);
        sideRight.transform.localScale = temp;

        float currYSize = currBuilding.transform.position.y - startY;
        float sideRightSizeY = sideRight.GetComponent<MeshRenderer>().bounds.size.y;
        temp.y = Mathf.Ceil(currYSize / sideRightSizeY);
        temp.x = sideRightTop.transform.localScale.x;
        temp.z = sideRightTop.transform.localScale.z;
        sideRight.transform.localScale = temp;

        float sideRightTopSizeY = sideRightTop.GetComponent<MeshRenderer>().bounds.size.y;
        sideRightSizeY = sideRight.GetComponent<MeshRenderer>().bounds.size.y;

        temp = sideRight.transform.position;
        temp.x = sideRightTop.transform.position.x;
        temp.y = sideRightTop.transform.position.y - sideRightTopSizeY * 0.5f - sideRightSizeY * 0.5f;
        temp.z = sideRightTop.transform.position.z; ;
        sideRight.transform.position = temp;

        AutoTileTexture autoScale = sideRight.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return sideRight;
    }

    /// <summary>
    /// Front panel under the front top band, one X scale unit narrower than the band and shifted
    /// 0.5 to the right, leaving the left column for CreateBuildingFrontLeft. With a band of scale
    /// 7 and one-unit pieces, the band spans center minus 3.5 to center plus 3.5, and this panel
    /// spans center minus 2.5 to center plus 3.5.
    /// </summary>
    protected GameObject CreateBuildingFrontMid(GameObject frontTop)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].frontMid.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontMid = TG_ObjectPooler.instance.GetGameObject(name);
        if (frontMid == null)
        {
            frontMid = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontMid);
        }
        frontMid.name = name;

        frontMid.transform.SetParent(currBuilding.transform, false);


        Vector3 temp = frontMid.transform.localScale;
        temp.x = frontTop.transform.localScale.x - 1;
        temp.y = 1;
        temp.z = 1;
        frontMid.transform.localScale = temp;

        // The height fill uses the same Ceil rule as the side panels.
        float currYSize = currBuilding.transform.position.y - startY;
        float frontMidSizeY = frontMid.GetComponent<MeshRenderer>().bounds.size.y;
        temp.y = Mathf.Ceil(currYSize / frontMidSizeY);
        frontMid.transform.localScale = temp;

        float frontTopSizeY = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        frontMidSizeY = frontMid.GetComponent<MeshRenderer>().bounds.size.y;

        temp = frontMid.transform.position;
        temp.x = frontTop.transform.position.x + 0.5f;
        temp.y = frontTop.transform.position.y - frontTopSizeY * 0.5f - frontMidSizeY * 0.5f;
        temp.z = frontTop.transform.position.z;
        frontMid.transform.position = temp;

        AutoTileTexture autoScale = frontMid.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return frontMid;
    }

    /// <summary>
    /// Single-column panel at the front's left edge, X scale 1, its center 0.5 in from the band's
    /// left edge; with one-unit pieces it covers center minus 3.5 to minus 2.5 in the scale-7
    /// example, meeting the middle panel.
    /// </summary>
    protected GameObject CreateBuildingFrontLeft(GameObject frontTop)
    {
        string name = theme.groundPrefabs[chosenIndexBuildingPart].frontLeft.name + "_buildingPart" + chosenIndexBuildingPart;
        GameObject frontLeft = TG_ObjectPooler.instance.GetGameObject(name);
        if (frontLeft == null)
        {
            frontLeft = Instantiate(theme.groundPrefabs[chosenIndexBuildingPart].frontLeft);
        }
        frontLeft.name = name;

        frontLeft.transform.SetParent(currBuilding.transform, false);

        Vector3 temp = frontLeft.transform.localScale;
        temp.x = 1;
        temp.y = 1;
        temp.z = 1;
        frontLeft.transform.localScale = temp;

        float currYSize = currBuilding.transform.position.y - startY;
        float frontLeftSizeY = frontLeft.GetComponent<MeshRenderer>().bounds.size.y;
        temp.y = Mathf.Ceil(currYSize / frontLeftSizeY);
        frontLeft.transform.localScale = temp;

        float frontTopSizeY = frontTop.GetComponent<MeshRenderer>().bounds.size.y;
        float frontTopSizeX = frontTop.GetComponent<MeshRenderer>().bounds.size.x;

        frontLeftSizeY = frontLeft.GetComponent<MeshRenderer>().bounds.size.y;

        temp = frontLeft.transform.position;
        temp.x = frontTop.transform.position.x - frontTopSizeX * 0.5f + 0.5f;
        temp.y = frontTop.transform.position.y - frontTopSizeY * 0.5f - frontLeftSizeY * 0.5f;
        temp.z = frontTop.transform.position.z;
        frontLeft.transform.position = temp;

        AutoTileTexture autoScale = frontLeft.GetComponent<AutoTileTexture>();
        if (autoScale != null)
        {
            autoScale.RecalculateTextScale();
        }

        return frontLeft;
    }
}
