/*
 * Builds a ribbon mesh that trails a moving object. Each frame it records the position as a
 * section, newest first, drops sections older than time seconds, and joins each adjacent pair into
 * a quad of two triangles. Colour and u coordinate fade from start to end with a section's age.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TronTrailSection {
    public Vector3 point;
    public Vector3 upDir;
    /// <summary>
    /// Time.time when the section was recorded, used both for expiry and for the fade.
    /// </summary>
    public float time;
}

[System.Serializable]
[RequireComponent (typeof(MeshFilter))]
public class WakeTrail : MonoBehaviour {
    // How high the trail reaches
    public float height = 2.0f;
    // How long each trail piece stays
    public float time = 2.0f;
    
    /// <summary>
    /// When true, every section's upper edge points along world forward rather than the object's
    /// current forward.
    /// </summary>
    public bool alwaysUp;
    
    // Minimum distance the object needs to move before a new section is added to the trail
    public float minDistance = 0.1f;
    public Color startColor = Color.white;
    public Color endColor = new Color (1,1,1,0);
    
    /// <summary>
    /// Newest section at index 0 and oldest at the end, so expired ones can be trimmed from the
    /// end.
    /// </summary>
    private TronTrailSection[] sections = new TronTrailSection[0];

    public void LateUpdate() {
        Vector3 position = transform.position;
        // Expired sections are removed one Resize at a time from the end until the oldest is
        // younger than time seconds.
        float now = Time.time;
        
        // Remove old sections
        while (sections.Length > 0 && now > sections[(sections.Length - 1)].time + time)
            System.Array.Resize(ref sections, sections.Length - 1);
        
        // Add new section?
        if (sections.Length == 0 || (sections[0].point - position).sqrMagnitude > (minDistance * minDistance)) {
            // A section is added only after the object moves more than minDistance from the newest
            // one. Squared lengths are compared to skip a square root, so 0.1 becomes 0.01.
            TronTrailSection section = new TronTrailSection ();
            section.point = position;
            if (alwaysUp)
                section.upDir = Vector3.forward;
            else
                section.upDir = transform.TransformDirection(Vector3.forward);
                
            section.time = now;
            // Copying to a list lets the new section be inserted at the front, keeping
            // newest-first order.
            List<TronTrailSection> newSections = new List<TronTrailSection>(sections);
            newSections.Insert(0, section);
            sections = newSections.ToArray();
        }
        
        Mesh theMesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
        // The mesh is rebuilt from scratch every frame. With fewer than two sections it stays
        // empty, since a quad needs two.
        theMesh.Clear ();
        
        if (sections.Length < 2)
            return;
        
        Vector3[] vertices = new Vector3[sections.Length * 2];
        Color[] colors = new Color[sections.Length * 2];
        Vector2[] uvs = new Vector2[sections.Length * 2];
        
        TronTrailSection lastSection = sections[0];
        TronTrailSection sect = sections[0];
        
        // Sections hold world positions; this matrix turns them into the object's local space, in
        // which the mesh is drawn.
        Matrix4x4 lastMatrix = transform.worldToLocalMatrix;
        for (int i = 0; i < sections.Length; i++) {
            lastSection = sect;
            sect = sections[i];
        
            // Calculate u for texturing
            float u = 0;
            
            // The newest section keeps u 0, and the others use their age over time. With time 2, a
            // section 0.5 s old gets u 0.25 and a colour a quarter of the way to endColor.
            if (i != 0)
                u = Mathf.Clamp01((Time.time - sect.time) / time);
        
            Vector3 up = sect.upDir;
            
            // Each section gives two vertices: the base at the even index and the top, raised
            // height along upDir, at the odd index.
            vertices[i * 2 + 0] = lastMatrix.MultiplyPoint(sect.point);
            vertices[i * 2 + 1] = lastMatrix.MultiplyPoint(sect.point + up * height);
            
            uvs[i*2+0] = new Vector2(u, 0);
            uvs[i*2+1] = new Vector2(u, 1);
                
          Color c = Color.Lerp (startColor, endColor, u);
          colors[i*2+0] = c;
          colors[i*2+1] = c;
        }
        
        // There are (n-1) quads of two triangles and three indices each, so 4 sections give 18
        // indices. Quad i uses vertices 2i to 2i+3.
        int[] triangles = new int[(sections.Length - 1) * 2 * 3];
        for (int i = 0; i < triangles.Length / 6; i++) {
            triangles[i * 6 + 0] = (i * 2);
            triangles[i * 6 + 1] = (i * 2) + 1;
            triangles[i * 6 + 2] = (i * 2) + 2;
            
            triangles[i * 6 + 3] = (i * 2) + 2;
            triangles[i * 6 + 4] = (i * 2) + 1;
            triangles[i * 6 + 5] = (i * 2) + 3;
        }
        
        // Assign to mesh
        theMesh.vertices = vertices;
        // Colours and uvs match the vertex count. Triangles are assigned last, so every index
        // refers to a vertex already set.
        theMesh.colors = colors;
        theMesh.uv = uvs;
        theMesh.triangles = triangles;
    }
}
