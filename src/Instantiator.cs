using UnityEngine;
using System.Collections;  
using System.Collections.Generic;
using System.Reflection;
using System;

#region Helper types

/// <summary>
/// Contains one component-property pair.
/// </summary>
public class ComponentPropertyInfo
{
	public PropertyInfo propertyInfo;
	public MonoBehaviour component;
	public bool showInInspector;
}
#endregion

/// <summary>
/// Instantiates prefabs and exposes exported properties of instantiated prefab. Most time, it is used as core of an <see cref="IPrefabProvider"/> and deals with
/// aspects of instantiating and RW access of exported properties.
///
/// In general, parameterizing instantiated prefabs can be done by two ways;
///  * Via publishing exported properties of prefab's script objects. See <see cref="ShowInPrefab"/> attribute.
///  * Via <see cref="GetInstance"/>.
/// </summary>
[ExecuteInEditMode]
public class Instantiator2 : MonoBehaviour
{
    private List<ComponentPropertyInfo> storedComponentProperties;
	
	private GameObject obj;
    public static bool DisableInstantiation;

    /// <summary>
    /// Disables auto instanting prefabs when object gets enabled. Disables auto hide&show.
    /// </summary>
    [System.NonSerialized]
    public bool DisableAutomaticInstanceCreation;

    [SerializeField]
    [HideInInspector]
    private GameObject prefab;

    [HideInInspector]
    [SerializeField]
    private string jsonString;

    #region Protected variables

    [System.NonSerialized]
    public bool ApplyParametersAsDefault = true;

    #endregion

    private Hashtable paramTable = new Hashtable();

    /// <summary>
    /// Sets the hide flags of given transform and all of its children.
    /// </summary>
    public void SetHideFlags(Transform p, HideFlags flags)
    {
        p.hideFlags = flags;
        p.gameObject.hideFlags = flags;

        // Recurses so every descendant gets the same flags.
        foreach (Transform child in p)
        {
            SetHideFlags(child, flags);
        }
    }

    private void OnEnable()
    {
        // Either flag leaves creating and destroying the instance to the caller.
        if (DisableAutomaticInstanceCreation || DisableInstantiation)
            return;

        if (obj == null)
        {
            RebuildPrefabInstance(ApplyParametersAsDefault);
        }
    }

    private void OnDisable()
    {
        if (DisableAutomaticInstanceCreation || DisableInstantiation)
            return;

        DestroyPrefabInstance();
    }

    /// <summary>
    /// Destroys prefab instance.
    /// </summary>
	private void DestroyPrefabInstance()
	{
        if (obj == null)
            return;

        // Destroy is not allowed in edit mode, so DestroyImmediate is used there.
        if (!Application.isPlaying)
        {
            DestroyImmediate(obj.gameObject);
        }
        else
        {
            Destroy(obj.gameObject);
        }

		obj = null;
	}

    /// <summary>
    /// Instantiates an instance of prefab and sets <see cref="obj"/> to it. IPrefabProvider should not use this function if there is an instantiated prefab.
    ///
    /// RebuildpPrefabInstance destroys the previous instance and creates a new one.
    /// </summary>
    protected void RebuildPrefabInstance(bool applyParameters)
    {
        DestroyPrefabInstance();

        // The serialized prefab takes precedence, and GetPrefab is consulted only when it is null.
        // If neither gives a prefab, obj stays null.
        GameObject usedPrefab = (this.prefab != null) ? this.prefab : GetPrefab();
        if (usedPrefab == null)
        {
            return;
        }

        obj = Instantiate(usedPrefab) as GameObject;
        // The cast to uint keeps negative ids free of a minus sign, so -1234 becomes 4294966062.
        obj.name = "_temp_" + (((uint)obj.GetInstanceID()));

        NGUITools.SetLayer(obj, gameObject.layer);

        // In edit mode the copy is left unparented, takes this object's world pose and is hidden
        // and never saved. In play mode it becomes a child at identity local pose and is still
        // kept out of saves.
        if (!Application.isPlaying)
        {
            obj.transform.localScale = this.transform.lossyScale;
            obj.transform.position = this.transform.position;
            obj.transform.rotation = this.transform.rotation;

            SetHideFlags(obj.transform, HideFlags.HideAndDontSave);
        }
        else
        {
            obj.transform.parent = this.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;

            SetHideFlags(obj.transform, HideFlags.DontSave);
        }

        if (applyParameters)
        {
            ApplyParameters(true);
        }

        // Subclass hook, called only after placement, hide flags and parameters are set.
        PrefabInstanceCreated(obj);
    }

	/// <summary>
    /// Gets the all exported properties of given object.
	/// </summary>
	public static IEnumerable<ComponentPropertyInfo> GetPublishedProperties(GameObject obj)
	{
		// for each components inside instance object 
		foreach (MonoBehaviour comp in obj.GetComponentsInChildren<MonoBehaviour>())
		{
			System.Type type = comp.GetType();

			// for each instance properties of instance component
			foreach (var info in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
			{
				// find an exported property
                object[] attr = info.GetCustomAttributes(typeof(ShowInPrefab), true);
				
				// Only properties marked ShowInPrefab are exported, and the first such attribute
				// supplies ShowInInspector.
				if (attr.Length == 0)
					continue;

                ShowInPrefab showInPrefab = attr[0] as ShowInPrefab;

				yield return new ComponentPropertyInfo() {
					propertyInfo = info,
					component = comp,
                    showInInspector = showInPrefab.ShowInInspector
				};
			}
		}

        // Nested Instantiator2 instances are walked recursively, so their exported properties are
        // listed as well.
        foreach (Instantiator2 i in obj.GetComponentsInChildren<Instantiator2>())
        {
            foreach (ComponentPropertyInfo p in GetPublishedProperties(i.GetInstance()))
            {
                yield return p;
            }
        }
    }
			
	/// <summary>
	/// Stores properties of instance object as parameters.
	/// </summary>
	public void StoreParameters()
	{
        // Without an instance nothing is stored and jsonString keeps its previous value.
        if ((obj == null))
            return;

        Hashtable table = new Hashtable();
        foreach (ComponentPropertyInfo info in GetPublishedProperties(obj))
        {
            object value;
            if (JsonSerializer.GetPropertyToTableEntry(info.component, info.propertyInfo, out value))
            {
                // Keys are bare property names, so properties with the same name on different
                // components share one entry, and the last one enumerated wins.
                table[info.propertyInfo.Name] = value;
            }
        }

        jsonString = MiniJSON.jsonEncode(table);
	}

    private void ApplyParameters()
    {
        ApplyParameters(false);
    }

	/// <summary>
	/// Applies parameters to instance.
	/// </summary>
    public void ApplyParameters(bool readPropertyInfos)
	{
        // The property list is cached. Pass true after a rebuild so the list refers to the new
        // instance's components.
        if (readPropertyInfos || storedComponentProperties == null)
        {
            storedComponentProperties = new List<ComponentPropertyInfo>(GetPublishedProperties(this.obj));
        }

        // JSON that does not decode to a table applies nothing.
        Hashtable table = MiniJSON.jsonDecode(this.jsonString) as Hashtable;
        if (table == null)
            return;
            
        foreach (ComponentPropertyInfo info in storedComponentProperties)
        {
            // Properties without a stored entry keep their prefab values.
            if (!table.ContainsKey(info.propertyInfo.Name))
                continue;

            JsonSerializer.SetPropertyFromTableEntry(info.component, info.propertyInfo, table[info.propertyInfo.Name].ToString());
        }
	}

    /// <summary>
    /// This replaces the stored JSON and applies it using the cached property list.
    /// </summary>
    protected void ApplyParameters(string jsonString)
    {
        this.jsonString = jsonString;
        ApplyParameters();
    }
		
	public string GetParameter(string key)
	{
		// Returns null when the key is absent or its value is not a string.
		return paramTable[key] as String;
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	public GameObject GetInstance()
	{
        return this.obj;
	}

    /// <summary>
	/// Gets the instance.
	/// </summary>
    public T GetInstanceAs<T>()
        where T : UnityEngine.Component
	{
        // The instance is created on demand. The result is null only when no prefab resolves or
        // the instance has no T.
        if (obj == null)
        {
            RebuildPrefabInstance(ApplyParametersAsDefault);
        }

        return (obj != null) ? obj.GetComponent<T>() : null;
	}

    public GameObject Prefab
    {
        get
        {
            return prefab;
        }
        set
        {
            // Any assignment rebuilds the instance, even if the prefab is unchanged.
            prefab = value;
            RebuildPrefabInstance(ApplyParametersAsDefault);
        }
    }

    /// <summary>
    /// Gets the prefab to instantiate.
    /// </summary>
	protected virtual GameObject GetPrefab()
	{
        return prefab;
	}

    protected virtual void PrefabInstanceCreated(GameObject instance)
    {

    }

    protected string JsonString { get { return jsonString; } }
}
