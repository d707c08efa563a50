/*
 * Keeps a downloaded event image in step with configuration. When the object is built, when
 * configuration updates and when the app resumes, it checks the configured image URL. If no image
 * is configured it deletes the cached file and texture; if the configured version is newer than
 * the persisted one, or no file exists, it starts a download. The download runs as a coroutine on
 * the fiber pool and polls a WWW request until it finishes or times out. A successful download
 * replaces the texture, is written as PNG under the persistent data path, and its version is
 * stored in player prefs. GetEventImage returns the texture in memory or loads it from the cached
 * file, and EventImageUpdated fires after a removal or a successful download.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class SpecialEventImageManager
{
    /// <summary>
    /// Seconds of accumulated frame time (Time.deltaTime), not wall-clock time.
    /// </summary>
    private const int REQUEST_TIMEOUT = 30;
    private const string PREFS_EVENT_VERSION = "EventManagerEventVersion";

	#region Fields

    private ConfigurationManager configManager;
    private Texture2D eventImage;

	#endregion

	#region Constructors

    public SpecialEventImageManager(ConfigurationManager configManager)
	{
        this.configManager = configManager;
        
        configManager.ConfigurationUpdated += HandleConfigurationUpdated;
        // Runs once straight away, so a configuration already loaded before the subscription is
        // still handled.
        HandleConfigurationUpdated(configManager.Config);
        
        ActivityManager.onResumeEvent += ApplicationWillEnterForeground;
	}

	#endregion

    public event Action EventImageUpdated;

    private void ApplicationWillEnterForeground()
    {
        HandleConfigurationUpdated(configManager.Config);
    }

    private void HandleConfigurationUpdated(Configuration config)
    {
        CacheEventImageIfRequired(config);
    }

    private void CacheEventImageIfRequired(Configuration config)
    {
        // An empty image URL means no event. Cleanup and the event happen only when a file or
        // texture exists to remove.
        if (string.IsNullOrEmpty(config.EventInfo.Image))
        {
            if (this.HasEventImageCached() || this.eventImage != null)
            {
                UnityEngine.Object.Destroy(this.eventImage);
                this.eventImage = null;
                
                DeleteEventCachePath();
                

                if (this.EventImageUpdated != null)
                {
                    this.EventImageUpdated();
                }    
            }
        }
        else if (config.EventInfo.Version > PersistedEventVersion
            || !this.HasEventImageCached())
        {
            // Starts the download without waiting; this method returns before the image arrives.
            FiberCtrl.Pool.Run(this.CacheEventImage(config), false);
        }
    }

    public bool HasEventImageCached()
    {
        return File.Exists(this.EventImagePath);
    }
    
    public Texture2D GetEventImage()
    {                         
        // Runs the check first, so a call can start a download and still return the image already
        // held or cached.
        this.CacheEventImageIfRequired(this.configManager.Config);
        
        if (this.eventImage != null)
        {
            return this.eventImage;
        }
        
        if (this.HasEventImageCached())
        {
            // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image.
            this.eventImage = new Texture2D(1, 1, TextureFormat.RGB24, false);                
            this.eventImage.LoadImage(File.ReadAllBytes(this.EventImagePath));
            
            return this.eventImage;
        }
        
        return null;
    }

    public bool IsLoading { get; private set; }

    private IEnumerator CacheEventImage(Configuration config)
    {
        this.IsLoading = true;        
        // The URL is the configured base, a slash, then the lower-cased language code, e.g.
        // base/en.
        string url = config.EventInfo.Image + "/" + Language.CurrentLanguage().ToString().ToLower();
        
        yield return this.DoRequest(url, delegate(string err, WWW request)
        {
            if (err == null)
            {
                UnityEngine.Object.Destroy(this.eventImage);
                this.eventImage = new Texture2D(64, 64, TextureFormat.RGB24, false);
                request.LoadImageIntoTexture(this.eventImage);
                    
                this.SaveEventImageToDisk(this.eventImage);
                // The version is stored only after a successful download and save. A failed or
                // timed-out request keeps the old version, so the next check retries.
                PersistedEventVersion = config.EventInfo.Version;
                
                
                if (this.EventImageUpdated != null)
                {
                    this.EventImageUpdated();
                }
            }
        });
        
        // Cleared only after DoRequest finishes, so IsLoading is true for the whole request.
        this.IsLoading = false;
    }

    private IEnumerator DoRequest(string url, Action<string, WWW> callback)
    {
        using (WWW request = new WWW(url))
        {
            float requestTime = 0.0f;
            // Polls once per frame until the request completes, reports an error, or 30 seconds of
            // frame time pass.
            while (!request.isDone && request.error == null && requestTime < REQUEST_TIMEOUT)
            {
                requestTime += Time.deltaTime;
                yield return null;
            }
            
            // An error is checked before the timeout, so its message takes precedence.
            if (request.error != null)
            {
                callback(request.error, null);
            }
            else if (requestTime >= REQUEST_TIMEOUT)
            {                            
                callback("Request timed out", null);
            }
            else
            {
                // The using block disposes the request after the callback returns, so the callback
                // must copy any data it needs before returning.
                callback(null, request);
            }
        }
    }

    #region Persistence

    private static int PersistedEventVersion
    {
        get
        {
            return TactilePlayerPrefs.GetInt(PREFS_EVENT_VERSION, -1);
        }
        
        set
        {
            TactilePlayerPrefs.SetInt(PREFS_EVENT_VERSION, value);
        }
    }
     
    private void DeleteEventCachePath()
    {
        if (Directory.Exists(this.EventCachePath))
        {
            // Recursive delete removes the whole cache folder, not just the image file.
            Directory.Delete(this.EventCachePath, true);
        }
    }
    
    private void EnsureEventCachePath()
    {
        if (!Directory.Exists(this.EventCachePath))
        {            
            Directory.CreateDirectory(this.EventCachePath);
        }
    }
     
    private void SaveEventImageToDisk(Texture2D tex)
    {
        this.EnsureEventCachePath();
        File.WriteAllBytes(this.EventImagePath, tex.EncodeToPNG());
    }

    private string EventCachePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "event_cache");
        }
    }
    
    private string EventImagePath
    {
        get
        {
            return Path.Combine(this.EventCachePath, "event.png");
        }
    }

    #endregion
}
