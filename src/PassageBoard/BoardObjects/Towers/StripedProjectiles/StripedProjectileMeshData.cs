/*
 * Holds the vertex, UV and triangle arrays of a mesh by reference, so writing into Uv changes what
 * is later uploaded, and Override swaps all three together.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles
{
    public class StripedProjectileMeshData
    {
        public StripedProjectileMeshData()
        {
        }

        public StripedProjectileMeshData(Vector3[] vertices, Vector2[] uv, int[] triangles)
        {
            Vertices = vertices;
            Uv = uv;
            Triangles = triangles;
        }

        public Vector3[] Vertices { get; private set; }
        public Vector2[] Uv { get; private set; }
        public int[] Triangles { get; private set; }

        public void Override(Vector3[] vertices, Vector2[] uv, int[] triangles)
        {
            Vertices = vertices;
            Uv = uv;
            Triangles = triangles;
        }
    }
}
