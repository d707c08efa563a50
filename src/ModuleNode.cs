using System.Collections.Generic;

/// <summary>
/// Represent either a prefab file that might be selected as a prefab for a layer
/// in the component, or a directory containing different prefab files.
/// </summary>
public class ModuleNode
{

    public delegate bool ShouldBeDrawnDelegate( ModuleNode node );

    public string name;
    public string prefabFile;
    public string path;
    public ModuleNode parent;
    public List<ModuleNode> children;
    public List<string> filesInHierarchy;
    public bool containFiles;
    public ShouldBeDrawnDelegate ShouldBeDrawn;

    public ModuleNode()
    {
        this.children = new List<ModuleNode>();
        this.filesInHierarchy = new List<string>();
    }

    /// <summary>
    /// Tries to find a node that represents a path. This path should be relative to the
    /// root of the hierarchy.
    /// </summary>
    public ModuleNode FindNode( string path )
    {
        // Matches on prefabFile, not path, searching depth-first; the first match wins.
        if ( this.prefabFile == path )
            return this;

        for ( int i = 0; i < this.children.Count; i++ )
        {
            ModuleNode node = this.children[i].FindNode( path );
            if ( node != null )
                return node;
        }

        return null;
    }
}

/// <summary>
/// The way data is persisted in PlayerPrefs is in JSON, and this class reflect this
/// data structure.
/// </summary>
public class PersistedLayer
{
    /// <summary>
    /// The index is the layer's position in the window's list, set by ToPersisted.
    /// </summary>
    [JsonSerializable( "index" )]
    public int index { get; set; }

    [JsonSerializable( "selectedModule" )]
    public string selectedModule { get; set; }

    /// <summary>
    /// Only the keys matter; every stored value is 1.
    /// </summary>
    [JsonSerializable( "foldOuts", JsonOption.Container, typeof( int ) )]
    public Dictionary<string, int> foldOuts { get; set; }

    [JsonSerializable( "scrollX" )]
    public float scrollX { get; set; }

    [JsonSerializable( "scrollY" )]
    public float scrollY { get; set; }
}

/// <summary>
/// The window's own data.
/// </summary>
public class WindowModuleState
{
    [JsonSerializable( "filterGameElement" )]
    public string filterGameElement { get; set; }

    [JsonSerializable( "filterFoldOut" )]
    public bool filterFoldOut { get; set; }
}

public class PersistedState
{
    [JsonSerializable( "layers", JsonOption.Container, typeof( PersistedLayer ) )]
    public List<PersistedLayer> layers { get; set; }

    /// <summary>
    /// Searches by stored index rather than list position; returns null when that layer was never
    /// saved.
    /// </summary>
    public PersistedLayer GetLayer( int index )
    {
        for ( int i = 0; i < this.layers.Count; i++ )
            if ( this.layers[i].index == index )
                return this.layers[i];
        return null;
    }

    /// <summary>
    /// Embedded, so the window state is nested directly in the saved object.
    /// </summary>
    [JsonSerializable( "state", JsonOption.Embedded )]
    public WindowModuleState state { get; set; }
}
