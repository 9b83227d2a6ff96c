/*
 * Fills a building's roof with obstacles taken from the current theme's prefabs. It reuses pooled
 * copies where it can and records each one in the building's obstacles list. The spread comes from
 * the roof mesh bounds and the count from TG_ObstacleManager, while the tutorial forces one fixed
 * obstacle.
 */
using UnityEngine;
using DG.Tweening;

public class TG_ObstacleCreator : MonoBehaviour {

  private TG_Theme theme;

	// Use this for initialization
	void Start () {
    theme = TG_ThemeManager.instance.currentTheme;
	}
	


    public void CreateObstacles(GameObject roof, GameObject building) {
    theme = TG_ThemeManager.instance.currentTheme;
    // When the tutorial is on and its obstacle already exists, no obstacles are created.
    if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.obsTutorial != null) {
      return;
    }
    TG_Building b = building.GetComponent<TG_Building> ();
    // The int overload excludes maxTotal, so a min of 1 and a max of 4 give 1 to 3 obstacles.
    int totalObs = Random.Range (TG_ObstacleManager.instance.minTotal, TG_ObstacleManager.instance.maxTotal);
    
    MeshRenderer roofRenderer = roof.GetComponent<MeshRenderer> ();
    float leftPos = roof.transform.position.x - roofRenderer.bounds.size.x * 0.5f;
    float rightPos = roof.transform.position.x + roofRenderer.bounds.size.x * 0.5f;

    float height = roof.transform.position.y + 1;
    leftPos = leftPos + 10;
    // Example: a roof at x 50 that is 40 wide spans 30 to 70, which is trimmed to 40 to 65. A
    // sprite 4 wide then gets its center placed between 42 and 63.
    rightPos = rightPos - 5;

    float totalCreated = 0;
    if (TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 2) {
      totalObs = 1;
    }
    while (totalCreated < totalObs) {
      int randomIndex = Random.Range (0, theme.obstaclePrefabs.Count);
      if (TG_StaticVars.instance.tutorialOn) {
        randomIndex = 0;
      }
      GameObject prefab = theme.obstaclePrefabs [randomIndex];
      string name = prefab.name;
      GameObject go = TG_ObjectPooler.instance.GetGameObject (name);
      if (go == null) {
        go = Instantiate (prefab);
      }
      go.name = name;
      go.GetComponent<TG_ObstacleController> ().Reset ();
      go.transform.rotation = Quaternion.identity;
      go.transform.SetParent (TG_StaticVars.instance.ObjectParent.transform, false);
      Vector3 pos = go.transform.localPosition;
      pos.Set (0, 0, 0);
      // The zeroed vector is reused as a world position below, so the obstacle's world z ends up
      // at 0.
      go.transform.localPosition = pos;
      SpriteRenderer sr = go.GetComponentInChildren<SpriteRenderer> ();
      float sizeX = sr.bounds.size.x;
      pos.x = Random.Range (leftPos+sizeX*0.5f, rightPos - sizeX*0.5f);
      pos.y = height;
      go.transform.position = pos;
      totalCreated += 1;
      b.obstacles.Add (go);
      if (TG_StaticVars.instance.tutorialOn &&  TG_StaticVars.instance.tutorialStep == 2) {
        if (TG_StaticVars.instance.obsTutorial == null) {
          // The first obstacle made in tutorial step 2 is kept as obsTutorial, which also stops
          // later calls from adding more.
          TG_StaticVars.instance.obsTutorial = go.transform;
        }
      }
    }
  }
}
