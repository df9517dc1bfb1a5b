using UnityEngine;

// A textured quad one unit wide and high, centred on its GameObject; SetSize scales it.
public class Quad
{
    public GameObject GameObject { get; private set; }
    public MeshRenderer MeshRenderer { get; private set; }

    public Quad()
    {
        GameObject = new GameObject("Quad");
    }

    public void AddRenderer()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[]
        {
            new Vector3(-0.5f, -0.5f, 0f),
            new Vector3(-0.5f, 0.5f, 0f),
            new Vector3(0.5f, 0.5f, 0f),
            new Vector3(0.5f, -0.5f, 0f),
        };
        mesh.uv = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(0f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, 0f),
        };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };

        MeshFilter meshFilter = GameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = mesh;
        MeshRenderer = GameObject.AddComponent<MeshRenderer>();
    }

    public void SetMaterial(Material material)
    {
        MeshRenderer.material = material;
    }

    public Texture GetTexture()
    {
        return MeshRenderer.material.mainTexture;
    }

    public void SetSize(float width, float height)
    {
        GameObject.transform.localScale = new Vector3(width, height, 1f);
    }

    public void SetPosition(Vector3 position, bool isWorldPosition)
    {
        if (isWorldPosition)
        {
            GameObject.transform.position = position;
        }
        else
        {
            GameObject.transform.localPosition = position;
        }
    }

    public void Destroy()
    {
        Object.Destroy(GameObject);
    }
}
