using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The runtime version of a <see cref="PersistedLayer"/>.
/// </summary>
public class ModuleLayer
{
    public string name;
    public GameObject prefab;
    public ModuleNode selectedModule;
    public ModuleNode previousSelectedModule;
    public Vector2 scrollPosition = new Vector2();
    public Dictionary<string, bool> foldOuts = new Dictionary<string, bool>();
    public string matchPattern;
    public ModuleNode clickedNode;
    public bool applyClicked;
    public bool prefabIsChanged;

    /// <summary>
    /// Used to record if the fold out in the hierarchy view is unfolded or not.
    /// </summary>
    public void SetUnfolded( ModuleNode node, bool unfolded )
    {
        // Folds are keyed by node path, so nodes sharing a path share fold state.
        this.foldOuts[node.path] = unfolded;
    }

    /// <summary>
    /// Returns true if the hierarchy folder is unfolded.
    /// </summary>
    public bool IsUnfolded( ModuleNode node )
    {
        // A path with no entry counts as folded.
        if ( !this.foldOuts.ContainsKey( node.path ) )
            return false;
        return this.foldOuts[node.path];
    }

    /// <summary>
    /// Converts this layer into the data that is persisted.
    /// </summary>
    public PersistedLayer ToPersisted( int index )
    {
        PersistedLayer persistedLayer = new PersistedLayer();

        persistedLayer.index = index;
        // A layer with no selected module is saved as an empty string, which Apply skips.
        persistedLayer.selectedModule = this.selectedModule != null ? this.selectedModule.prefabFile : string.Empty;
        persistedLayer.foldOuts = new Dictionary<string, int>();
        foreach ( KeyValuePair<string, bool> foldOut in this.foldOuts )
        {
            // Only unfolded entries are saved, with 1 as a placeholder value; a key's presence
            // alone means unfolded.
            if ( foldOut.Value )
                persistedLayer.foldOuts.Add( foldOut.Key, 1 );
        }
        persistedLayer.scrollX = this.scrollPosition.x;
        persistedLayer.scrollY = this.scrollPosition.y;

        return persistedLayer;
    }

    public void Apply( PersistedLayer layer, ModuleNode root )
    {
        // An empty selection keeps the current one; a stored file not found in the tree sets the
        // selection to null.
        if ( !string.IsNullOrEmpty( layer.selectedModule ) )
            this.selectedModule = root.FindNode( layer.selectedModule );

        this.scrollPosition = new Vector2( layer.scrollX, layer.scrollY );

        // The fold state is replaced rather than merged.
        this.foldOuts.Clear();
        foreach ( KeyValuePair<string, int> foldOut in layer.foldOuts )
        {
            this.foldOuts[foldOut.Key] = true;
        }
    }
}
