/*
 * Gives the shared scrolling strip the current theme's building2 parallax prefabs, then fills it.
 */
using UnityEngine;

public class TG_CreateBackground2 : TG_CreateAnotherOnTheEnd
{
    void Start () {
        prefabs = TG_ThemeManager.instance.currentTheme.building2ParallaxPrefab;
        
        Init();
    }

    new void LateUpdate()
    {
        base.LateUpdate();
    }
}
