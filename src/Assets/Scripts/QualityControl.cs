using UnityEngine;

public class QualityControl : MonoBehaviour {
    /// <summary>
    /// Memory size is in MB. Below 1024 the quality level is forced to 0, below 1536 it is capped
    /// at 1, and it is never raised.
    /// </summary>
    void Awake()
    {
        //Lower the graphics settings by default depending on system memory
        if (SystemInfo.systemMemorySize < 1024 && QualitySettings.GetQualityLevel() > 0)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (SystemInfo.systemMemorySize < 1536 && QualitySettings.GetQualityLevel() > 1)
        {
            QualitySettings.SetQualityLevel(1);
        }
    }
}
