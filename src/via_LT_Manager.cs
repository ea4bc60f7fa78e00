/*
 * Keeps one persistent instance of this component, registers it with LiveTune at Start with a
 * TunableSettings object as defaults, and applies each configuration LiveTune delivers to Unity's
 * QualitySettings and a UI label. Timed performance snapshots wait for ILDS to report its splash
 * as shown. If it already has at Start, a snapshot starts at once. Otherwise the start is deferred
 * to the first Update frame where that flag is true. On disable, only the surviving instance ends
 * the snapshot.
 */
using UnityEngine;
using Unity.LiveTune;
using Random = UnityEngine.Random;
using UnityStandardAssets.Effects;
using UnityEngine.UI;

[System.Serializable]
public class TunableSettings
{
    public string Quality_Name = "very_Low";
    public bool anisotropicFiltering;
    public bool antiAliasing;
    public bool shadows;
    public int vSyncCount;
    /// <summary>
    /// Expected range 0 to 4. Any other value leaves QualitySettings.shadowResolution unchanged.
    /// </summary>
    public int shadowResolution;
}

public class LT_Manager : MonoBehaviour
{
    public TunableSettings Settings;
    static LT_Manager _instance;
    public static LT_Manager Instance
    {
        get
        {
            return _instance;
        }
    }
    public Text qualityText;
    public string buildVersion = "1.5";
    public bool usePersistentPath = true;
    [Header("Snapshot Settings")]
    public string snapShotName = string.Empty;
    public uint durationSeconds = 45;
    /// <summary>
    /// Counter appended to snapShotName. With snapShotName "run", snapshots are named "run0",
    /// "run1", and so on.
    /// </summary>
    int id;
    /// <summary>
    /// Set only when Start finds the splash not yet shown, and cleared by Update after the deferred
    /// snapshot starts.
    /// </summary>
    bool startExpASAP;

    void Awake()
    {
        //  Make sure we don't already have an instance.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            //  DDOL to persist data across scenes. 
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    private void Start()
    {
        LiveTune.Endpoint endpoint = LiveTune.Endpoint.Production;
        buildVersion = Application.version;
        // A fresh object with field defaults is what Init receives before any configuration
        // arrives.
        Settings = new TunableSettings();
        /// <param name="buildVersion">Build version.</param>
        /// <param name="persistentData"> Declares whether user data persists into future sessions of the app (true) or the data should be cleared on exit (false).</param>
        /// <param name="defaultJsonConfig">Default values (JSON) to populate associated fields.</param>
        /// <param name="configurationHandler"> Callback method for receiving configuration.</param>
        /// <param name="endpoint"> Where to receive authoritative configuration.</param>
        LiveTune.Init(buildVersion, usePersistentPath, Settings, HandleConfigurationSettings, endpoint);
        if(ILDS.myInstance.shownSplashOnce)
        {
            measurePerformance();
        }
        else
        {
            startExpASAP = true;
        }
    }
    void Update()
    {
        // Clearing the flag after one call ensures the deferred snapshot starts once, not every
        // frame.
        if(startExpASAP && ILDS.myInstance.shownSplashOnce)
        {
            measurePerformance();
            startExpASAP = false;
        }
    }
    void HandleConfigurationSettings(string settings, bool isBaseline, string segmentName)
    {
        Debug.Log(Settings.Quality_Name);
        // JsonUtility replaces the whole Settings object, so keys missing from the JSON lose the
        // values held before.
        Settings = JsonUtility.FromJson<TunableSettings>(settings);
        var N = SimpleJSON.JSON.Parse(settings);
        // The three booleans are read again from the SimpleJSON node through its implicit bool
        // conversion, overwriting what JsonUtility set.
        Settings.anisotropicFiltering = N["anisotropicFiltering"];
        Settings.antiAliasing = N["antiAliasing"];
        Settings.shadows = N["shadows"];
        // qualityText must be assigned, or this line throws before any quality setting is applied.
        qualityText.text = Settings.Quality_Name;
        if (Settings.anisotropicFiltering)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        }
        else
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }
        // Maps the flag to MSAA sample count: false gives 0, true gives 2.
        if (!Settings.antiAliasing)
        {
            QualitySettings.antiAliasing = 0;
        }
        else
        {
            QualitySettings.antiAliasing = 2;
        }
        if (Settings.shadows)
        {
            QualitySettings.shadows = ShadowQuality.All;
        }
        else
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
        QualitySettings.vSyncCount = Settings.vSyncCount;
        // Both 0 and 1 map to Low. For example, 3 gives High.
        if (Settings.shadowResolution == 0)
        {
            QualitySettings.shadowResolution = ShadowResolution.Low;
        }
        else if (Settings.shadowResolution == 1)
        {
            QualitySettings.shadowResolution = ShadowResolution.Low;
        }
        else if (Settings.shadowResolution == 2)
        {
            QualitySettings.shadowResolution = ShadowResolution.Medium;
        }
        else if (Settings.shadowResolution == 3)
        {
            QualitySettings.shadowResolution = ShadowResolution.High;
        }
        else if (Settings.shadowResolution == 4)
        {
            QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
        }
        // Texture mip levels skipped: "very_Low" gives 2, "low" gives 1, and any other name,
        // including null, gives 0 for full resolution.
        if (Settings.Quality_Name == "very_Low")
        {
            QualitySettings.masterTextureLimit = 2;
        }
        else if (Settings.Quality_Name == "low")
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
        }
    }

    // End snapshot upon exit. A duplicate destroyed in Awake leaves the survivor's snapshot running.
    void OnDisable()
    {
        if (_instance == this)
        {
            LiveTune.EndSnapshot();
        }
        /// Stop any auto-snapshot coroutines.
        StopAllCoroutines();

    }
    public void measurePerformance()
    {
        Debug.ClearDeveloperConsole();
        // The name is built from the current id before the increment below, so the first snapshot
        // uses suffix 0.
        string name = snapShotName + id.ToString();
        Debug.Log("Starting snapshot : " + name);
        /// Start a timed snapshot with a given name and duration (in seconds).
        LiveTune.StartTimedSnapshot(name, durationSeconds);
        id++;
    }
}
