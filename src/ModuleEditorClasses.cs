using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves and loads the state of the module window.
/// </summary>
public static class ModuleEditorClasses
{

    /// <summary>
    /// Name of the PlayerPrefs key used to persist the state of the editor.
    /// </summary>
    static string playerPrefsKey = "ModulePrefabWindowPlayerPrefs";

    /// <summary>
    /// Extracts the persisted data that will be saved in player prefs.
    /// </summary>
    private static PersistedState CreatePersistedState( List<ModuleLayer> layers, WindowModuleState windowModuleState )
    {
        PersistedState persisted = new PersistedState();

        persisted.layers = new List<PersistedLayer>();

        for ( int i = 0; i < layers.Count; i++ )
        {
            persisted.layers.Add( layers[i].ToPersisted( i ) );
        }

        persisted.state = windowModuleState;

        return persisted;
    }

    /// <summary>
    /// Persist the window's state into PlayerPrefs.
    /// </summary>
    public static void Save( List<ModuleLayer> layers, WindowModuleState windowModuleState )
    {
        string json = MiniJsonExtensions.toJson( JsonSerializer.ObjectToHashtable( CreatePersistedState( layers, windowModuleState ) ) );
        // PlayerPrefs.Save writes to disk straight away instead of waiting for a normal shutdown.
        PlayerPrefs.SetString( playerPrefsKey, json );
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Load the window's state from PlayerPrefs.
    /// </summary>
    public static WindowModuleState Load( List<ModuleLayer> layers, ModuleNode root )
    {
        // Returns null when no state is saved or the saved string is empty, and the layers are
        // left untouched.
        if ( !PlayerPrefs.HasKey( playerPrefsKey ) )
            return null;
        string json = PlayerPrefs.GetString( playerPrefsKey, null );
        if ( json == null || json.Length == 0 )
            return null;

        PersistedState persistedState = JsonSerializer.HashtableToObject<PersistedState>( MiniJsonExtensions.hashtableFromJson( json ) );

        // Layers are matched by their position; layers with no saved entry keep their current
        // state.
        for ( int i = 0; i < layers.Count; i++ )
        {
            PersistedLayer persistedLayer = persistedState.GetLayer( i );
            if ( persistedLayer != null )
            {
                layers[i].Apply( persistedLayer, root );
            }
        }

        return persistedState.state;
    }
}
