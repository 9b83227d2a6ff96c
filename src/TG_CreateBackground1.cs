/*
 * Gives the shared scrolling strip the current theme's building1 parallax prefabs, then fills it.
 */
using UnityEngine;

public class TG_CreateBackground1 : TG_CreateAnotherOnTheEnd
{
    void Start () {
        prefabs = TG_ThemeManager.instance.currentTheme.building1ParallaxPrefab;
        
        Init();
    }

    new void LateUpdate()
    {
        base.LateUpdate();
    }
}
