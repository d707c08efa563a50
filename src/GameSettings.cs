/*
 * Holds one theme's tuning values, level references and visual assets, stored as a component on a
 * prefab under Resources/Settings. GetSettings loads the prefab for the current theme and caches
 * its component in a static. It reloads only when ThemeManager reports a different theme, so
 * callers should fetch it again rather than keep a reference across theme changes. SetTime
 * forwards day or night to the optional material database, and IsModuleInBackOrMiddleground checks
 * a module ID against the scenery levels.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public enum AtlasModeType
    {
        Time,
        Day,
        Night,
    }

    public float SkateSpeed = 4.0f;
    public float SkateSpeedCatchUpMultiplier = 1.2f;
    public float JumpVelocity = 8.5f;
    public float DoubleJumpVelocity = 8.0f;
    public float TripleJumpVelocity = 6.0f;
    public float MaxJumpVelocity = 25.0f;
    public float HoverJumpMinimumVelocity = -2.0f;
    public float Gravity = 32.0f;
    public float GrindScorePerSecond = 10.0f;
    public float GrindBonusAbilityMultiplier = 5.0f;
    public float GrindBonusTimeWindow = 1.0f;
    public float SuperSkateMultiplierSpeed = 2.0f;
    public float GrindBonusPctPerSecond = 1f;
    public float SuperSkateUpwardsForce = 9.5f;
    public float SuperSkateGravity = -7.5f;
    public float SuperSkateMaximumForce = 3f;
    public float SuperSkateMaximumGravity = -3f;
    public float SuperSkateImpulse = 1.8f;
    public int PointsPerEnemy = 50;
    public float MissileSpeedMultiplier = 0.8f;
    public float coinPickupRadius = 0.32f;
    public float baseChanceForBoardInSuperBox = 0.4f;
    public float incrementChanceForBoardInSuperBox = 0.1f;

    public AnimationCurve SuperSkateLandCurve;
    public Material gradientMaterial;
    public GameObject skyObjectPrefab = null;
    public float backgroundOffset = 0;

    // gradient day/night;
    public string gradientSkyboxDay = "NewYork/Skybox";
    public string gradientSkyboxNight = "NewYork/Skybox_night";
    public AtlasModeType AtlasMode;

    public Level PlayingLevel;
    public Level BackgroundLevel;
    public Level MiddleGroundLevel;
    public Level SuperSkateLevel;
    public Level SuperSkateLandingLevel;
    public Level BoostLevel;
    public Level CloudLayerLevel;
    public Level[] TutorialLevels;

    public Level AdditionalMiddleGroundLevel;
    public AnimationCurve timeScaleCurve;

    public GameObject backgroundEffects;
    public DayNightMaterialDatabase dayNightMaterials;

    public string SkylineOpenGraphID_development;
    public string SkylineOpenGraphID_production;

    private static GameSettings gameSettings = null;
    /// <summary>
    /// The theme whose settings are in the cache, compared on every GetSettings call.
    /// </summary>
    private static ThemeTypes lastThemeSettingsRetrieved;
    /// <summary>
    /// Loads settings based on theme
    /// </summary>
    public static GameSettings GetSettings() {
        if(gameSettings == null || ThemeManager.Instance.CurrentTheme != lastThemeSettingsRetrieved)
        {
            if (gameSettings != null)
            {
                // Frees the previous theme's prefab once it is no longer referenced; UnloadAsset
                // takes no GameObject.
                Resources.UnloadUnusedAssets();
            }
            // The returned component belongs to the loaded prefab asset itself, not to an
            // instance. If no prefab exists for the theme, asset is null and the next line throws.
            GameObject asset = Resources.Load<GameObject>("Settings/GameSettings_"+ ThemeManager.Instance.CurrentTheme);
            gameSettings = asset.GetComponent<GameSettings>();
            lastThemeSettingsRetrieved = ThemeManager.Instance.CurrentTheme;
        }
        return gameSettings;
    }

    public string SkylineOpenGraphID
    {
        get
        {
            // Returns the production ID in every build; the development field is not read here.
            return SkylineOpenGraphID_production;
        }
    }

    public void SetTime(bool isDay)
    {
        // Without an assigned database the call does nothing.
        if(dayNightMaterials == null)
        {
            return;
        }        
        dayNightMaterials.SetTime(isDay);
    }

    public bool IsModuleInBackOrMiddleground(string moduleID)
    {
        // The checks stop at the first level that contains the module. The additional middleground
        // level is optional and is skipped when unassigned.
        if (BackgroundLevel.IsModuleInLevel(moduleID))
        {
            return true;
        }

        if (MiddleGroundLevel.IsModuleInLevel(moduleID))
        {
            return true;
        }

        if (AdditionalMiddleGroundLevel != null && AdditionalMiddleGroundLevel.IsModuleInLevel(moduleID))
        {
            return true;
        }

        return false;
    }
}
