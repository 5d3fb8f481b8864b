/*
 * Extension methods that rebuild a Mesh as a nine-slice rectangle centred on the origin. A 4×4
 * grid of 16 vertices has its inner lines inset by the border offsets in mesh units, and its UVs
 * are inset by the same offsets divided by the texture size. When the mesh is resized, the corners
 * keep their size while the edges and centre stretch. Every call reuses the same static vertex, UV
 * and index arrays, and the int overload wraps a uniform RectOffset.
 */
using UnityEngine;

public static class MeshHelper
{
    /// <summary>
    /// 9 cells × 2 triangles × 3 = 54 indices. Vertex index = row × 4 + column, with row 0 at the
    /// bottom, and each cell with lower-left vertex i uses (i, i+4, i+5) and (i, i+5, i+1).
    /// </summary>
    private static int[] triangles = new int[]
    {
            0, 4, 5, 0, 5, 1,
            1, 5, 6, 1, 6, 2,
            2, 6, 7, 2, 7, 3,

            4, 8, 9, 4, 9, 5,
            5, 9, 10, 5, 10, 6,
            6, 10, 11, 6, 11, 7,

            8, 12, 13, 8, 13, 9,
            9, 13, 14, 9, 14, 10,
            10, 14, 15, 10, 15, 11
    };

    private static Vector3[] vertices = new Vector3[16];

    private static Vector2[] uvs = new Vector2[16];

    public static void BuildFluidRect(this Mesh mesh, float width, float height, int textureWidth, int textureHeight, int textureOffset)
    {
        mesh.BuildFluidRect(width, height, textureWidth, textureHeight, new RectOffset(textureOffset, textureOffset, textureOffset, textureOffset));
    }

    public static void BuildFluidRect(this Mesh mesh, float width, float height, int textureWidth, int textureHeight, RectOffset textureOffset)
    {
        mesh.Clear();

        // Width and height give the full size. Example: 100 × 50 with offsets of 10 puts the x
        // lines at -50, -40, 40, 50 and the y lines at -25, -15, 15, 25.
        Vector3 vertexOffset = new Vector3(width, height);

        float vertexOffsetX = vertexOffset.x / 2;
        float vertexOffsetY = vertexOffset.y / 2;

        float v0x = -vertexOffsetX;
        float v0y = -vertexOffsetY;

        float v1x = v0x + textureOffset.left;
        float v1y = v0y + textureOffset.bottom;

        float v2x = vertexOffsetX - textureOffset.right;
        float v2y = vertexOffsetY - textureOffset.top;

        float v3x = vertexOffsetX;
        float v3y = vertexOffsetY;

        vertices[0] = new Vector3(v0x, v0y);
        vertices[1] = new Vector3(v1x, v0y);
        vertices[2] = new Vector3(v2x, v0y);
        vertices[3] = new Vector3(v3x, v0y);

        vertices[4] = new Vector3(v0x, v1y);
        vertices[5] = new Vector3(v1x, v1y);
        vertices[6] = new Vector3(v2x, v1y);
        vertices[7] = new Vector3(v3x, v1y);

        vertices[8] = new Vector3(v0x, v2y);
        vertices[9] = new Vector3(v1x, v2y);
        vertices[10] = new Vector3(v2x, v2y);
        vertices[11] = new Vector3(v3x, v2y);

        vertices[12] = new Vector3(v0x, v3y);
        vertices[13] = new Vector3(v1x, v3y);
        vertices[14] = new Vector3(v2x, v3y);
        vertices[15] = new Vector3(v3x, v3y);

        // The float cast avoids integer division, which would give 0. Example: an offset of 10 on
        // a 64-pixel texture gives u1 ≈ 0.156 and u2 ≈ 0.844.
        float u1 = 0 + (float)textureOffset.left / textureWidth;
        float v1 = 0 + (float)textureOffset.bottom / textureHeight;

        float u2 = 1 - (float)textureOffset.right / textureWidth;
        float v2 = 1 - (float)textureOffset.top / textureHeight;

        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(u1, 0);
        uvs[2] = new Vector2(u2, 0);
        uvs[3] = new Vector2(1, 0);

        uvs[4] = new Vector2(0, v1);
        uvs[5] = new Vector2(u1, v1);
        uvs[6] = new Vector2(u2, v1);
        uvs[7] = new Vector2(1, v1);

        uvs[8] = new Vector2(0, v2);
        uvs[9] = new Vector2(u1, v2);
        uvs[10] = new Vector2(u2, v2);
        uvs[11] = new Vector2(1, v2);

        uvs[12] = new Vector2(0, 1);
        uvs[13] = new Vector2(u1, 1);
        uvs[14] = new Vector2(u2, 1);
        uvs[15] = new Vector2(1, 1);

        // Vertices are assigned before triangles, so the indices point at existing vertices when
        // they are set.
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
}
