/*
 * Gives the shared scrolling strip the current theme's building0 parallax prefabs, then fills it.
 */
using UnityEngine;

public class TG_CreateBackground0 : TG_CreateAnotherOnTheEnd
{
    void Start () {
        prefabs = TG_ThemeManager.instance.currentTheme.building0ParallaxPrefab;
        
        Init();
    }

    new void LateUpdate()
    {
        base.LateUpdate();
    }
}
