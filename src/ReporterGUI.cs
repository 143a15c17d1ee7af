/*
 * Caches the Reporter on the same GameObject and forwards each OnGUI call to its OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    Reporter reporter;

    // Use this for initialization
    void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
