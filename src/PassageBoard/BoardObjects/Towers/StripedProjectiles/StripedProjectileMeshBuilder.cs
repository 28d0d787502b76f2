/*
 * Owns one Unity Mesh for a striped projectile. Build creates it, named after the game object, and
 * attaches it through a new MeshFilter and a MeshRenderer with the given material, shadows and
 * probes off. UpdateMesh then replaces its contents from a StripedProjectileMeshData, so Build has
 * to run first, because _mesh only exists afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers.StripedProjectiles
{
    public class StripedProjectileMeshBuilder
    {
        /// <summary>
        /// Index pattern for one quad of four vertices: triangles 0-1-2 and 0-2-3.
        /// </summary>
        public static readonly int[] SquareTrianglesDef = {0, 1, 2, 0, 2, 3};

        private GameObject _gameObject;
        private Material _material;

        private Mesh _mesh;

        public StripedProjectileMeshBuilder(GameObject gameObject, Material material)
        {
            _gameObject = gameObject;
            _material = material;
        }

        public void Build()
        {
            CreateMesh();
            AppendMesh();
        }

        protected void CreateMesh()
        {
            _mesh = new Mesh();
            _mesh.name = _gameObject.name + "$Mesh";
        }

        protected void AppendMesh()
        {
            if (_gameObject == null)
            {
                _gameObject = new GameObject
                {
                    name = "DUMMY GAME OBJECT CREATED TO AVOID NULL REFERENCE EXCEPTION - CHECK YOUR CODE ! ! !"
                };
            }

            var meshFilter = _gameObject.AddComponent<MeshFilter>();
            meshFilter.mesh = _mesh;

            var meshRenderer = _gameObject.AddComponent<MeshRenderer>();
            meshRenderer.material = _material;

            meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
            meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
            meshRenderer.lightProbeUsage = LightProbeUsage.Off;
            meshRenderer.sortingLayerName = "AboveBoardObjects";
        }

        public void UpdateMesh(StripedProjectileMeshData meshData)
        {
            // Clearing first drops the old triangles, so a new vertex array of a different length
            // is not checked against stale indices.
            _mesh.Clear();
            _mesh.vertices = meshData.Vertices;
            _mesh.uv = meshData.Uv;
            _mesh.triangles = meshData.Triangles;
            // Bounds come from the new vertices so that culling matches the current strip.
            _mesh.RecalculateBounds();
        }
    }
}
