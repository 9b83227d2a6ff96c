/*
 * Forwards each Unity OnGUI pass to the Reporter component on the same game object.
 */
using UnityEngine;

// ReSharper disable CheckNamespace

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    void Awake()
    {
        reporter = this.gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
