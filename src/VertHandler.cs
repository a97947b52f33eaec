using UnityEngine;

/// <summary>
/// Also runs in the editor, so handles appear while editing.
/// </summary>
[ExecuteInEditMode]
public class VertHandler : MonoBehaviour
{
    //creates an empty object at each vertex location as handles

    Mesh mesh;
    Vector3[] verts;
    Vector3 vertPos;
    GameObject[] handles;

    void OnEnable()
    {
        // retrieving all info
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;

        // creating handles
        handles = new GameObject[verts.Length];
        for (int i = 0; i < verts.Length; i++)
        {
            //get world vector from vertPos
            vertPos = transform.TransformPoint(verts[i]);

            // One child per vertex, tagged "handle". That tag must exist in the project.
            GameObject handle = new GameObject("handle");
            handle.transform.position = vertPos;
            // Setting parent keeps the world position, so the handle's local position equals the
            // original vertex.
            handle.transform.parent = transform;
            handle.tag = "handle";
            handles[i] = handle;

            print(vertPos);
        }
    }

    void OnDisable()
    {
        // Removes this object's own handles.
        foreach (GameObject handle in handles)
        {
            DestroyImmediate(handle);
        }
    }

    void Update()
    {
        //vert positions become the local positions of the handles
        for (int i = 0; i < verts.Length; i++)
        {
            // Handle i is the one OnEnable made for vertex i.
            verts[i] = handles[i].transform.localPosition;
        }
        mesh.vertices = verts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
}
