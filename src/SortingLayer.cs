using UnityEngine;

/// <summary>
/// Adds the possibility to set a sorting layer and sorting order in the inspector on any GameObject with a renderer.
/// </summary>
[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    /// <summary>
    /// The name of the sorting layer.
    /// </summary>
    [SortingLayerAttribute]
    [SerializeField]
    private string layerName = "Default";

    [SerializeField]
    private int orderInLayer;

    /// <summary>
    /// Cache the renderer for later use.
    /// </summary>
    private Renderer _renderer;

    private void Awake()
    {
        // Pushes the serialized values to every Renderer on this GameObject when it loads.
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    /// <summary>
    /// Runs in the editor when inspector values change, so renderers update without entering play
    /// mode.
    /// </summary>
    private void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    /// <summary>
    /// Gets or sets the name of the sorting layer.
    /// </summary>
    /// <value>
    /// The name of the sorting layer.
    /// </value>
    public string LayerName
    {
        get
        {
            return layerName;
        }
        set
        {
            layerName = value;
            // GetComponents covers every Renderer on this GameObject, not only the first one.
            foreach (var r in GetComponents<Renderer>())
            {
                r.sortingLayerName = layerName;
            }
        }
    }

    /// <summary>
    /// Gets or sets the order in the sorting layer.
    /// </summary>
    /// <value>
    /// The order in the sorting layer.
    /// </value>
    public int OrderInLayer
    {
        get
        {
            return orderInLayer;
        }
        set
        {
            orderInLayer = value;
            // The sortingOrder value is applied to each renderer unchanged, including negative
            // values.
            foreach (var r in GetComponents<Renderer>())
            {
                r.sortingOrder = orderInLayer;
            }
        }
    }
}
/// <summary>
/// Dropdown property to show all available sorting layers.
/// </summary>
internal class SortingLayerAttribute : PropertyAttribute
{
}
