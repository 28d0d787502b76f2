/*
 * Keeps the board floor as a single generated mesh and exposes add, remove and rebuild operations
 * for level fields. Start creates one FloorSection. Its Initialize makes a GameObject with a
 * MeshFilter and MeshRenderer, plus a BoundingBoxFloorMeshDataGenerator built from the material's
 * texture. Every other method reaches that section, so Start must have run first. Level objects
 * and raw positions are converted to FieldInfo and handed to the generator, then UpdateMesh
 * regenerates and uploads the whole mesh from the generator's current state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Passage.Assets.Scripts.PassageBoard.Floor;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class FloorBuilderBehavior : MonoBehaviour
    {
        private FloorSection _floorSection;

        /// <summary>
        /// Needs a main texture, because the generator reads its texel size.
        /// </summary>
        public Material FloorMaterial;
		
		private void Start()
		{
			_floorSection = new FloorSection("***");
			_floorSection.Initialize(FloorMaterial);
		}

        public void Build(IEnumerable<FieldLevelObject> fieldLevelObjects)
        {
            // ConvertFields is lazy, so null filtering and conversion happen while Build iterates.
            IEnumerable<FieldInfo> fieldsMeshData = ConvertFields(fieldLevelObjects);
            Build(fieldsMeshData);
        }

        public void AddField(FieldLevelObject fieldLevelObject)
        {
            AppendField(_floorSection, ConvertField(fieldLevelObject));
            _floorSection.UpdateMesh();
        }

        public void AddField(Int32Vector2 fieldPosition, FieldBoardObjectSurfaceType surfaceType)
        {
            AppendField(_floorSection, ConvertField(fieldPosition, surfaceType));
            _floorSection.UpdateMesh();
        }

        public bool FieldExists(Int32Vector2 fieldPosition)
        {
            return _floorSection.Generator.Exists(fieldPosition);
        }

        public void RemoveField(Int32Vector2 position)
        {
            _floorSection.Generator.Remove(position);
            _floorSection.UpdateMesh();
        }

        public void RemoveAllField()
        {
            _floorSection.RemoveFields();
        }

        /// <summary>
        /// Adds every field first and regenerates once, rather than once per field as AddField
        /// does.
        /// </summary>
        protected void Build(IEnumerable<FieldInfo> fieldInfos)
        {
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                AppendField(fieldInfo);
            }

            _floorSection.UpdateMesh();
        }

        protected void AppendField(FieldInfo fieldInfo)
        {
            AppendField(_floorSection, fieldInfo);
        }

        protected void AppendField(FloorSection floorSection, FieldInfo fieldInfo)
        {
            floorSection.Generator.Add(fieldInfo);
        }

        /// <summary>
        /// Null entries are skipped; the query is not materialised, so it runs each time it is
        /// enumerated.
        /// </summary>
        protected IEnumerable<FieldInfo> ConvertFields(IEnumerable<FieldLevelObject> fieldLevelObjects)
        {
            return fieldLevelObjects
                .Where(flo => flo != null)
                .Select(flo => ConvertField(flo));
        }

        protected FieldInfo ConvertField(FieldLevelObject fieldLevelObject)
        {
            FieldInfo fieldInfo = new FieldInfo(
                fieldLevelObject.Position,
                BW.BoardPositionToWorldPosition(fieldLevelObject.Position),
                fieldLevelObject.FieldSurfaceType);
            return fieldInfo;
        }

        protected FieldInfo ConvertField(Int32Vector2 position, FieldBoardObjectSurfaceType surfaceType)
        {
            FieldInfo fieldInfo = new FieldInfo(
                position,
                BW.BoardPositionToWorldPosition(position),
                surfaceType);
            return fieldInfo;
        }

        public void ChangeFloorSurfaceType(FieldBoardObjectSurfaceType floorSurfaceType)
        {
            _floorSection.ChangeFloorSurfaceType(floorSurfaceType);
        }

        public class FloorSection
        {
            private readonly string _id;
            private Material _material;
            private Mesh _mesh;
            private IFloorMeshDataGenerator _generator;

            public FloorSection(string id)
            {
                _id = id;
            }

            public IFloorMeshDataGenerator Generator
            {
                get { return _generator; }
            }

            public void Initialize(Material material)
            {
                _material = material;

                // InitializeGenerator throws without _material, so the material is stored first.
                InitializeGenerator();

                GameObject floorGameObject = new GameObject("Floor " + _id);
                floorGameObject.transform.position = new Vector3(0, 0, 1);
                MeshFilter meshFilter = floorGameObject.AddComponent<MeshFilter>();
                // The section keeps this Mesh and the filter points at it, so later UpdateMesh
                // calls change what is drawn without touching the GameObject.
                _mesh = new Mesh();
                _mesh.name = "FloorMesh " + _id;
                meshFilter.mesh = _mesh;
                MeshRenderer meshRenderer = floorGameObject.AddComponent<MeshRenderer>();
                meshRenderer.material = _material;
                // Shadows, reflection probes and light probes are turned off, and the renderer
                // goes on the "Board" sorting layer.
                meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                meshRenderer.receiveShadows = false;
                meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                meshRenderer.useLightProbes = false;
                meshRenderer.sortingLayerName = "Board";
            }

            public void RemoveFields()
            {
                // Swaps in an empty generator, discarding all positions and the chosen surface
                // type; the mesh is not regenerated here.
                InitializeGenerator();
            }

            public void UpdateMesh()
            {
                MeshData meshData = _generator.Generate();
                UpdateMesh(_mesh, meshData);
            }

            protected void UpdateMesh(Mesh mesh, MeshData meshData)
            {
                // Clearing first drops the old triangles, so a shorter vertex array is not checked
                // against indices that no longer exist. Vertices are set before triangles for the
                // same reason.
                mesh.Clear();
                mesh.vertices = meshData.Vertices.ToArray();
                mesh.uv = meshData.Uv.ToArray();
                mesh.triangles = meshData.Triangles.ToArray();

                // One normal per vertex, each pointing along -z.
                Vector3[] normals = new Vector3[meshData.VerticesCount];
                for (int i = 0; i < meshData.VerticesCount; i++)
                {
                    normals[i] = -Vector3.forward;
                }
                mesh.normals = normals;
            }

            protected void InitializeGenerator()
            {
                if (_material == null)
                {
                    throw new System.Exception("Initialize _material filed first.");
                }

                // Texel size is read from the material's main texture, which must exist.
                _generator = new BoundingBoxFloorMeshDataGenerator(FloorTextureData.Get(_material.mainTexture.texelSize));
            }

            public void ChangeFloorSurfaceType(FieldBoardObjectSurfaceType floorSurfaceType)
            {
                // The new surface shows only after the mesh is regenerated.
                _generator.SetFloorSurfaceType(floorSurfaceType);
                UpdateMesh();
            }
        }
    }
}
