/*
 * Builds a flat ribbon mesh along a polyline in the XY plane. Points are collected in a fixed
 * array through AddPoint or DrawLine, and Rebuild turns each segment between neighbouring points
 * into a quad, plus a joint triangle on one side of each bend. Awake must run first, because it
 * creates the Mesh that Rebuild writes into. Vertex positions are recomputed on every Rebuild,
 * while the arrays, UVs and triangle indices are remade only when the point count or the side of a
 * bend changes.
 */
using UnityEngine;
public class LineDrawerPs3 : MonoBehaviour
{
    public Material material;

    public float width = 1f;

    private Mesh mesh;

    /// <summary>
    /// Fixed capacity of 1000 points. insertPoint writes at pointCnt without a check, so a 1001st
    /// point throws IndexOutOfRangeException, and the padding in Rebuild also counts toward this
    /// limit.
    /// </summary>
    private Vector3[] points = new Vector3[1000];

    private int pointCnt;

    /// <summary>
    /// -1 can never equal a point count, so the first Rebuild with two or more points always
    /// allocates the arrays.
    /// </summary>
    private int oldPointCnt = -1;

    public Texture2D texture;

    private Vector3[] vertices;

    private Vector2[] uvs;

    private int[] triangles;

    /// <summary>
    /// One flag per segment: true when the bend at the segment's end point is 180 degrees or more,
    /// which makes the triangle loop put the joint triangle on the lower edge.
    /// </summary>
    private bool[] flipped;

    private Vector3 p1;

    private Vector3 p2;

    private Vector3 p3;

    private Vector3 orthogonalVector = default(Vector3);

    private Vector3 tmpVerticePosUpper;

    private Vector3 tmpVerticePosLower;

    private float lineIncrementDeltaFraction;


    public void Awake()
    {
        MeshFilter meshFilter = (MeshFilter)base.gameObject.GetComponent(typeof(MeshFilter));
        if (meshFilter == null)
        {
            meshFilter = base.gameObject.AddComponent<MeshFilter>();
        }
        Mesh mesh = new Mesh();
        meshFilter.sharedMesh = mesh;
        this.mesh = meshFilter.sharedMesh;
        // pointCnt is still 0 here, so this call returns at once.
        Rebuild();
        base.gameObject.AddComponent<MeshRenderer>();
    }


    /// <summary>
    /// Only stores the point; the mesh stays unchanged until Rebuild is called.
    /// </summary>
    public void AddPoint(Vector3 newPos)
    {
        insertPoint(newPos);
    }


    /// <summary>
    /// Replaces the whole line: resetting pointCnt reuses the array from index 0, and a single
    /// Rebuild then makes the mesh.
    /// </summary>
    public void DrawLine(Vector3[] newPos)
    {
        pointCnt = 0;
        for (int i = 0; i < newPos.Length; i++)
        {
            AddPoint(newPos[i]);
        }
        Rebuild();
    }


    private void OnDrawGizmos()
    {
        
        for (int i = 0; i < pointCnt - 1; i++)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(this.points[i], this.points[i + 1]);
        }
    }
    public void Rebuild()
    {
        // width is forced to 2.5 on every call, so a value set elsewhere never reaches the
        // vertices.
        width = 2.5f;
        if (pointCnt < 2)
        {
            return;
        }

        // An odd count is made even by repeating the last point, which adds a zero-length final
        // segment and changes pointCnt for good. For example, 3 points become 4.
        if (pointCnt % 2 == 1)
        {
            AddPoint(this.points[pointCnt - 1]);
        }
        // Arrays and uvs depend only on the point count, and triangle indices on it and on the
        // side each joint turns to, so they are rebuilt only when these change; vertices are
        // recomputed every time.
        bool rebuildTopology = !(oldPointCnt == pointCnt);
        oldPointCnt = pointCnt;

        if (rebuildTopology)
        {
            // Five vertex slots per point: for segment i, slots i*5 to i*5+3 are the upper and
            // lower corners at p1 and p2, and i*5+4 is p2 itself, the joint centre. Every segment
            // but the last gets 9 triangle indices, and the last gets 6 because it has no joint.
            // For example, 4 points give 20 vertices and 2*9+6 = 24 indices.
            vertices = new Vector3[pointCnt * 5];
            uvs = new Vector2[pointCnt * 5];
            triangles = new int[(pointCnt - 2) * 9 + 6];
            flipped = new bool[pointCnt];
            // U step per segment, so U runs from 0 to 1 over the pointCnt-1 segments; with 4
            // points the step is 1/3.
            lineIncrementDeltaFraction = 1f / (pointCnt - 1f);
        }
        for (int i = 0; i < pointCnt - 1; i++)
        {
            p1 = points[i];
            p2 = points[i + 1];
            // The last segment has no following point, so p3 repeats p2.
            if (i == pointCnt - 2)
            {
                p3 = points[i + 1];
            }
            else
            {
                p3 = points[i + 2];
            }

            // The x difference is reversed, so for a direction (dx, dy) the sine of this angle
            // follows dy and its cosine follows -dx, which makes the offset below perpendicular to
            // the segment. A segment along +x gives π and an offset of (0, -width/2).
            float segmentAngle = Mathf.Atan2(p2.y - p1.y, p1.x - p2.x);
            float wrappedAngle = segmentAngle;
            if (wrappedAngle < 0f)
            {
                wrappedAngle += 6.28318548f;
            }
            float turnAngle = Mathf.Atan2(p3.y - p2.y, p2.x - p3.x);
            if (turnAngle < 0f)
            {
                turnAngle += 6.28318548f;
            }
            // Both angles are wrapped into [0, 2π), their difference is wrapped again and then
            // turned into degrees; a result of 180 or more marks a bend handled by the flipped
            // joint triangle.
            turnAngle = wrappedAngle - turnAngle;
            if (turnAngle < 0f)
            {
                turnAngle += 6.28318548f;
            }
            turnAngle *= Mathf.Rad2Deg;
            // A bend that changes side forces the triangle rebuild even when the point count is
            // the same.
            rebuildTopology |= flipped[i] != (turnAngle >= 180f);
            if (turnAngle >= 180f)
            {
                flipped[i] = true;
            }
            else
            {
                flipped[i] = false;
            }

            // Half-width offset perpendicular to the segment: +offset gives the upper-edge
            // vertices and -offset the lower-edge ones.
            Vector3 offset = new Vector3(Mathf.Sin(segmentAngle) * width * 0.5f, width * 0.5f * Mathf.Cos(segmentAngle), 0f);

            vertices[i * 5] = this.p1 + offset;
            vertices[i * 5 + 1] = this.p1 - offset;
            vertices[i * 5 + 2] = this.p2 + offset;
            vertices[i * 5 + 3] = this.p2 - offset;
            vertices[i * 5 + 4] = this.p2;
        }
        if (rebuildTopology)
        {
            for (int j = 0; j < pointCnt - 1; j++)
            {
                float u = j * lineIncrementDeltaFraction;
                uvs[j * 5].x = u;
                uvs[j * 5].y = 0f;
                uvs[j * 5 + 1].x = u;
                uvs[j * 5 + 1].y = 1f;
                uvs[j * 5 + 2].x = u + lineIncrementDeltaFraction;
                uvs[j * 5 + 2].y = 0f;
                uvs[j * 5 + 3].x = u + lineIncrementDeltaFraction;
                uvs[j * 5 + 3].y = 1f;
                // The joint-centre vertex samples the middle of the texture.
                uvs[j * 5 + 4] = new Vector2(0.5f, 0.5f);
            }
        }
        if (rebuildTopology)
        {
            for (int k = 0; k < triangles.Length; k++)
            {
                // Index k belongs to segment k/9, whose first vertex is k/9*5. Slots 0 to 5 form
                // the quad's two triangles, (0,1,2) and (3,2,1).
                int vertexBase = k / 9 * 5;
                int slot = k % 9;
                if (slot == 0)
                {
                    triangles[k] = 0 + vertexBase;
                }
                else if (slot == 1)
                {
                    triangles[k] = 1 + vertexBase;
                }
                else if (slot == 2)
                {
                    triangles[k] = 2 + vertexBase;
                }
                else if (slot == 3)
                {
                    triangles[k] = 3 + vertexBase;
                }
                else if (slot == 4)
                {
                    triangles[k] = 2 + vertexBase;
                }
                else if (slot == 5)
                {
                    triangles[k] = 1 + vertexBase;
                }
                // The last 6 indices belong to the last segment, which has no joint triangle.
                if (k < triangles.Length - 6)
                {
                    // The joint triangle bridges to the next segment, whose vertices start at
                    // vertexBase+5. When flipped it uses this segment's lower end (3), the next
                    // segment's lower start (6) and the centre (4); otherwise it uses the next
                    // segment's upper start (5), this segment's upper end (2) and the centre (4).
                    if (flipped[vertexBase / 5])
                    {
                        if (slot == 6)
                        {
                            triangles[k] = 3 + vertexBase;
                        }
                        else if (slot == 7)
                        {
                            triangles[k] = 6 + vertexBase;
                        }
                        else if (slot == 8)
                        {
                            triangles[k] = 4 + vertexBase;
                        }
                    }
                    else if (slot == 6)
                    {
                        triangles[k] = 5 + vertexBase;
                    }
                    else if (slot == 7)
                    {
                        triangles[k] = 2 + vertexBase;
                    }
                    else if (slot == 8)
                    {
                        triangles[k] = 4 + vertexBase;
                    }
                }
            }
        }
        // Clearing first lets the new vertex array be shorter than the old one without the old
        // triangle indices pointing past its end.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.normals = vertices;
        mesh.triangles = triangles;
    }


    private void insertPoint(Vector3 newpos)
    {
        points[pointCnt] = newpos;
        pointCnt++;
    }
}
