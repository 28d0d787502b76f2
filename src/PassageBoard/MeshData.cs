/*
 * Accumulates vertex, triangle, UV and color lists for building a mesh piece by piece. The vertex
 * and triangle lists exist from construction. The UV and color lists are created on first add, so
 * Uv and Colors yield null until something is added. The getters expose the live lists rather than
 * copies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class MeshData
    {
        private List<Vector3> _vertices;
        private List<int> _triangles;

        private List<Vector2> _uv;
        private List<Color> _colors;

        public MeshData()
        {
            _vertices = new List<Vector3>();
            _triangles = new List<int>();
        }

        public IEnumerable<Vector3> Vertices
        {
            get { return _vertices; }
        }

        public int VerticesCount
        {
            get { return _vertices.Count; }
        }

        public IEnumerable<int> Triangles
        {
            get { return _triangles; }
        }

        public IEnumerable<Vector2> Uv
        {
            get { return _uv; }
        }

        public IEnumerable<Color> Colors
        {
            get { return _colors; }
        }

        public void AddToVertices(Vector3 vertex)
        {
            _vertices.Add(vertex);
        }

        public void AddToVertices(IEnumerable<Vector3> vertices)
        {
            foreach (var vertex in vertices)
            {
                _vertices.Add(vertex);
            }
        }

        /// <summary>
        /// The offset rebases a piece's indices onto vertices already present: after 4 vertices,
        /// triangle 0, 1, 2 with offset 4 stores 4, 5, 6. Read VerticesCount before adding that
        /// piece's vertices.
        /// </summary>
        public void AddToTriangles(int vertexIndex, int vertexIndexOffset)
        {
            _triangles.Add(vertexIndex + vertexIndexOffset);
        }

        public void AddToTriangles(IEnumerable<int> vertexIndexes, int vertexIndexOffset)
        {
            foreach (var vertexIndex in vertexIndexes)
            {
                _triangles.Add(vertexIndex + vertexIndexOffset);
            }
        }

        public void AddToUv(Vector2 uv)
        {
            AddTo(ref _uv, uv);
        }

        public void AddToUv(IEnumerable<Vector2> uv)
        {
            AddTo(ref _uv, uv);
        }

        public void AddToColors(Color color)
        {
            AddTo(ref _colors, color);
        }

        public void AddToColors(IEnumerable<Color> colors)
        {
            AddTo(ref _colors, colors);
        }

        /// <summary>
        /// ref lets the lazily created list be stored back into the field.
        /// </summary>
        private void AddTo<T>(ref List<T> collection, T value)
        {
            if (collection == null)
            {
                collection = new List<T>();
            }
            collection.Add(value);
        }

        private void AddTo<T>(ref List<T> collection, IEnumerable<T> values)
        {
            // A null sequence adds nothing and leaves the list uncreated.
            if (values == null)
            {
                return;
            }
            if (collection == null)
            {
                collection = new List<T>();
            }
            foreach (var value in values)
            {
                collection.Add(value);
            }
        }
    }
}
