// Stand-in for the Orthello 2D sprite plug-in: OT, OTObject, OTSprite, OTTextSprite, OTDebug.
// A sprite keeps its state on its transform (position, depth as z, size as scale, rotation) and
// its renderer (alpha and tint as the material colour, visible as enabled, material).
using UnityEngine;

public class OTObject : MonoBehaviour
{
    public enum Pivot { Center, Left }
    public Pivot pivot;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = new Vector3(value.x, value.y, transform.position.z);
    }

    public Vector2 size
    {
        get => transform.localScale;
        set => transform.localScale = new Vector3(value.x, value.y, transform.localScale.z);
    }

    public float rotation
    {
        get => transform.localEulerAngles.z;
        set => transform.localEulerAngles = new Vector3(0, 0, value);
    }

    public int depth
    {
        get => (int)transform.position.z;
        set => transform.position = new Vector3(transform.position.x, transform.position.y, value);
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class OTSprite : OTObject
{
    public int frameIndex;
    Renderer Renderer => GetComponent<MeshRenderer>();
    public Material material => Renderer.material;
    public bool visible { get => Renderer.enabled; set => Renderer.enabled = value; }

    public float alpha
    {
        get => material.color.a;
        set { Color c = material.color; c.a = value; material.color = c; }
    }

    public Color tintColor
    {
        get => material.color;
        set => material.color = new Color(value.r, value.g, value.b, alpha);
    }
}

public class OTTextSprite : OTSprite
{
    public string text = "";
}

public class OTView
{
    /// <summary>The mouse position that the host set.</summary>
    public Vector2 mouseWorldPosition => Input.mousePosition;
}

public static class OT
{
    public static readonly OTView view = new OTView();
    /// <summary>A copy of the prototype, in the scene.</summary>
    public static GameObject CreateObject(OTObject prototype) => Object.Instantiate(prototype.gameObject);
}

public static class OTDebug
{
    public static void Message(string message) => Debug.Log(message);
}
