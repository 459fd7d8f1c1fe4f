/*
 * Extension methods that recolor mesh vertex colors, either on one object or on every MeshFilter
 * in its hierarchy: the Add methods multiply existing colors by a tint, and the Set methods
 * replace them.
 */
using UnityEngine;

public static class GameObjectExtensions {
	public static void AddMeshColor (this GameObject gameObject, Color c) {
        var filters = gameObject.GetComponentsInChildren<MeshFilter>();
        foreach(var filter in filters) {
            AddColor(filter.gameObject, c);
        }
	}

    public static void AddColor( this GameObject go, Color c ) {
        // MeshFilter.mesh gives this object its own mesh instance, so the shared mesh asset is
        // left untouched.
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];

        // A mesh without vertex colors is left as is; e.g. a tint of (0.5, 0.5, 0.5, 1) on white
        // vertices gives mid grey.
        if(mesh.colors.Length>0){
            for(int i=0; i<vertices.Length; i++) {
                colors[i] = c * mesh.colors[i];
            }
            mesh.colors = colors;
        }
    }
     public static void SetMeshColor (this GameObject gameObject, Color c) {
        var filters = gameObject.GetComponentsInChildren<MeshFilter>();
        foreach(var filter in filters) {
            SetColor(filter.gameObject, c);
        }
	}
    public static void SetColor(this GameObject go, Color c) {
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];
        for(int i=0; i<vertices.Length; i++) {
            colors[i] = c;
        }
        mesh.colors = colors;
    }
}
