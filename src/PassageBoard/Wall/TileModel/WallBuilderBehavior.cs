/*
 * Builds the wall around a set of floor fields and keeps it in step as single fields are added or
 * removed. Build records the floor, works out padded sector bounds, and has a WallInfoGenerator
 * fill a container whose add, update and remove events keep one trigger collider per contacting
 * wall cell. Generate then turns wall infos into geometry, then into meshes, merges those into 5
 * by 5 sectors and replaces each affected sector's four render objects. Later edits regenerate
 * only a sector-aligned limit and merge into the cached geometry. Build must run first, and Clear
 * must run before building again.
 */
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.PassageBoard.Wall.DebrisModel;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel.GeometryData;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel.MeshData;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PassageBoard.Wall.RawData;
using Passage.Assets.Scripts.PassageBoard.Wall.TorchModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Colorization;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.Wall.TileModel
{
	public class WallBuilderBehavior : MonoBehaviour
	{
        #region Properties

        public Material WallMaterial;

        public Material ShadowMaterial;

        public GameObject TorchPrefab;

        public WallDebrisBehavior DebrisPrefab;
		
        #endregion

        #region Private Properties

		/// <summary>
		/// Side length, in board cells, of the square blocks that wall meshes are merged into and
		/// that partial regeneration is aligned to.
		/// </summary>
		private static readonly Int32Vector2 WallSectorSize = new Int32Vector2(5, 5);

		/// <summary>
		/// Positions of all current floor cells; the generator reads this to decide where walls go.
		/// </summary>
		private HashSet<Int32Vector2> _floorFields;
        private BoundingAreaBuilder _floorBoundingAreaBuilder;

		private WallInfoGenerator _wallInfoGenerator;
		private DictionaryWallInfoContainer _wallInfoContainer;

		/// <summary>
		/// Geometry of the whole wall, kept so that partial regenerations can reuse the cells
		/// outside their limit; null until the first Generate.
		/// </summary>
		private IDictionary<Int32Vector2, WallGeometryInfo> _wallGeometryInfos;

		private Dictionary<Int32Vector2, WallSectorGameObjects> _wallSectorsGameObjects;

        private GameObject _colliderGameObject;
        /// <summary>
        /// One trigger BoxCollider2D per wall cell that has a contact, all on the single collider
        /// object and keyed by board position.
        /// </summary>
        private Dictionary<Int32Vector2, BoxCollider2D> _colliderGameObjectColliders;

		private TorchBuilder _torchBuilder;
        private DebrisBuilder _debrisBuilder;
        /// <summary>
        /// UV region of the wall texture used for wall tops, picked at random once per Build.
        /// </summary>
        private RectArea _wallTopTextureArea;
        private Color _sideColor;
        private Color _topColor;

        #endregion

        #region Public Methods

        /// <summary>
        /// Recolours the existing sector meshes in place without rebuilding geometry. Each new
        /// colour array takes the length of the mesh's current array so the per-vertex count still
        /// matches; edges use the top colour, as they do when meshes are generated.
        /// </summary>
        public void ChangeWallColors(string colorSchemeName)
        {
            SetColors(colorSchemeName);

            foreach (var sectorKVP in _wallSectorsGameObjects)
            {
                WallSectorGameObjects sector = sectorKVP.Value;

                sector.Sides.Mesh.colors = WallColorsDataProvider.CreateColors(sector.Sides.Mesh.colors.Length, _sideColor);
                sector.Top.Mesh.colors = WallColorsDataProvider.CreateColors(sector.Top.Mesh.colors.Length, _topColor);
                sector.Edges.Mesh.colors = WallColorsDataProvider.CreateColors(sector.Edges.Mesh.colors.Length, _topColor);
            }
        }

        private void SetColors(string colorSchemeName)
        {
            _sideColor = WallColorsDataProvider.GetSideColor(colorSchemeName);
            _topColor = WallColorsDataProvider.GetTopColor(colorSchemeName);
        }

		/// <summary>
		/// The colour scheme is taken from the first field's surface type, so an empty sequence
		/// makes Enumerable.First throw before anything is built.
		/// </summary>
		public void Build(IEnumerable<FieldLevelObject> fieldLevelObjects)
		{
            SetColors(fieldLevelObjects.First().FieldSurfaceType.ToString());

			// Replacing the collider object also destroys every BoxCollider2D on it from an
			// earlier build.
			if (_colliderGameObject != null)
			{
				Destroy(_colliderGameObject);
			}

			_colliderGameObject = new GameObject("Wall Collider");
			_colliderGameObject.layer = Layers.Wall;
			_colliderGameObject.AddComponent<WallBoardObjectBehavior>();
			_colliderGameObjectColliders = new Dictionary<Int32Vector2, BoxCollider2D>();

			_floorFields = new HashSet<Int32Vector2>();
			_floorBoundingAreaBuilder = new BoundingAreaBuilder();

			foreach (FieldLevelObject fieldLevelObject in fieldLevelObjects)
			{
				_floorFields.Add(fieldLevelObject.Position);
				_floorBoundingAreaBuilder.Add(fieldLevelObject.Position);
			}

            // The wall area is the floor bounds widened to sector units and then padded by 4
            // sectors on x and 3 on y, i.e. 20 and 15 extra cells, so there is wall well past the
            // floor edge.
            Int32RectArea floorBoundingArea = _floorBoundingAreaBuilder.GetArea();
			Int32RectArea wallsSectorBoundingArea = FloorBoundingAreaToWallSectorBoundingArea(floorBoundingArea);

			wallsSectorBoundingArea = new Int32RectArea(
				wallsSectorBoundingArea.XMin - 4, wallsSectorBoundingArea.XMax + 4, 
				wallsSectorBoundingArea.YMin - 3, wallsSectorBoundingArea.YMax + 3);

			Int32RectArea wallBoundingArea = WallSectorBoudingAreaToWallBoundingArea(wallsSectorBoundingArea);

			_wallInfoGenerator = new WallInfoGenerator();

			_wallInfoContainer = new DictionaryWallInfoContainer();
			// Handlers are attached before Generate runs below, so the colliders for the initial
			// walls are created as the generator fills the container.
			_wallInfoContainer.WallInfoAdded += _wallInfoContainer_WallInfoAdded;
			_wallInfoContainer.WallInfoUpdated += _wallInfoContainer_WallInfoUpdated;
			_wallInfoContainer.WallInfoRemoved += _wallInfoContainer_WallInfoRemoved;

			_torchBuilder = new TorchBuilder(_wallInfoContainer, TorchPrefab);
            _debrisBuilder = new DebrisBuilder(floorBoundingArea, _wallInfoContainer, DebrisPrefab);

			_wallInfoGenerator.Generate(_wallInfoContainer, _floorFields, wallBoundingArea);
			_torchBuilder.BuildFromCurrentWallInfoContainer();

			_wallSectorsGameObjects = new Dictionary<Int32Vector2, WallSectorGameObjects>();

			// Random.Range with integer bounds excludes the upper bound, so index 0 or 1 is picked
			// and each build uses one of the two texture regions.
			_wallTopTextureArea = new List<RectArea>
			{
				new RectArea(0, 0.5f, 0.5f, 1),
				new RectArea(0.5f, 1, 0.5f, 1)
			}[Random.Range(0, 2)];
			
			// A null limit asks for a full generation; with no cached geometry the result becomes
			// the whole cache.
			Generate(null);	
		}

		/// <summary>
		/// Drops all generated state and destroys sector objects, the collider object, torches and
		/// debris. Nulling the geometry cache is what lets a later Build store a fresh full result
		/// instead of throwing in SaveWallGeometryInfos.
		/// </summary>
		public void Clear()
		{
			_floorFields = null;

			_wallInfoGenerator = null;
			_wallInfoContainer = null;

			_wallGeometryInfos = null;

			foreach (var wallSectorGameObjectKVP in _wallSectorsGameObjects)
			{
				wallSectorGameObjectKVP.Value.DestroyGameObjects();
			}

			_wallSectorsGameObjects = null;

            Destroy(_colliderGameObject);
            _colliderGameObjectColliders = null;

			_torchBuilder.DestroyTorches();
            _debrisBuilder.DestroyDebrisObjects();
		}

		/// <summary>
		/// Adds a floor cell and regenerates the walls around it. The bounding box grows only after
		/// the local regeneration, and then every sector in the newly padded box that has no
		/// objects yet is generated for its own 5 by 5 block, so the wall keeps extending as the
		/// floor grows.
		/// </summary>
		public void AddFloorField(Int32Vector2 fieldPosition)
		{
			_floorFields.Add(fieldPosition);

			Int32RectArea regenerationArea = GenerationLimit(fieldPosition);

			_wallInfoGenerator.Generate(_wallInfoContainer, _floorFields, regenerationArea);
			Generate(regenerationArea);

			_floorBoundingAreaBuilder.Add(fieldPosition);

			Int32RectArea floorBoundingArea = _floorBoundingAreaBuilder.GetArea();
			Int32RectArea wallSectorBoundingArea = FloorBoundingAreaToWallSectorBoundingArea(floorBoundingArea);

			wallSectorBoundingArea = new Int32RectArea(
				wallSectorBoundingArea.XMin - 4, wallSectorBoundingArea.XMax + 4,
				wallSectorBoundingArea.YMin - 3, wallSectorBoundingArea.YMax + 3);

			// create new sectors
			foreach (Int32Vector2 item in wallSectorBoundingArea.AllPositionRC())
			{
				// A sector generated once is in the dictionary from then on, even when empty,
				// because AddEmptySectors fills every sector in a limit; so each new sector is
				// generated only once.
				if (!_wallSectorsGameObjects.ContainsKey(item))
				{
					Int32RectArea wallSectorRegenerationArea = WallSectorPositionToWallSectorWallBoudingArea(item);

					_wallInfoGenerator.Generate(_wallInfoContainer, _floorFields, wallSectorRegenerationArea);
					Generate(wallSectorRegenerationArea);
				}
			}
		}

		/// <summary>
		/// The bounding box and the set of sectors never shrink here; only walls inside the limit
		/// around the removed cell are regenerated.
		/// </summary>
		public void RemoveFloorField(Int32Vector2 fieldPosition)
		{
			_floorFields.Remove(fieldPosition);

			Int32RectArea regenerationArea = GenerationLimit(fieldPosition);

			_wallInfoGenerator.Generate(_wallInfoContainer, _floorFields, regenerationArea);
			Generate(regenerationArea);
		}

        #endregion

        #region Private Methods

		/// <summary>
		/// New wall cells get a collider and a static solid on the board only when at least one
		/// contact flag is set.
		/// </summary>
		private void _wallInfoContainer_WallInfoAdded(object sender, EventArgs<WallInfo> e)
		{
			WallInfo wallInfo = e.Data;

            if (wallInfo.Contacts.Any(c => c))
            {
                AddCollisionData(wallInfo.BoardPosition, wallInfo.Position, wallInfo.Contacts);
            }
		}

		/// <summary>
		/// Keeps the collider set matching the contact flags: a cell that gains contacts gets a
		/// collider if it has none, and one that loses all contacts loses its collider. A cell that
		/// already has a collider keeps it unchanged.
		/// </summary>
		private void _wallInfoContainer_WallInfoUpdated(object sender, EventArgs<WallInfo> e)
		{
			WallInfo wallInfo = e.Data;

            if (wallInfo.Contacts.Any(c => c))
            {
                if (!_colliderGameObjectColliders.ContainsKey(e.Data.BoardPosition))
                {
                    AddCollisionData(wallInfo.BoardPosition, wallInfo.Position, wallInfo.Contacts);
                }
            }
            else
            {
				if (_colliderGameObjectColliders.ContainsKey(wallInfo.BoardPosition))
				{
                    RemoveCollisionData(wallInfo.BoardPosition);
				}
            }
		}

		private void _wallInfoContainer_WallInfoRemoved(object sender, EventArgs<Int32Vector2> e)
		{
			if (_colliderGameObjectColliders.ContainsKey(e.Data))
			{
                RemoveCollisionData(e.Data);
			}
		}

		/// <summary>
		/// Registers the cell as a static solid with the current board and adds a trigger collider
		/// slightly under one unit square, offset to the cell's position on the shared collider
		/// object. Adding the same board position twice would throw on the dictionary Add, which
		/// the handlers avoid by checking first.
		/// </summary>
		protected void AddCollisionData(Int32Vector2 boardPosition, Vector2 position, bool[] wallContacts)
		{
            PassageBoardInfo.Current.PlaceWallStaticSolid(boardPosition, wallContacts);

            BoxCollider2D collider = _colliderGameObject.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(0.96f, 0.96f);
            collider.offset = position;

            _colliderGameObjectColliders.Add(boardPosition, collider);
		}

		/// <summary>
		/// Callers check that the key exists first; the indexer throws for a position with no
		/// collider.
		/// </summary>
		protected void RemoveCollisionData(Int32Vector2 boardPosition)
		{
            PassageBoardInfo.Current.RemoveStaticSolid(boardPosition);

			Destroy(_colliderGameObjectColliders[boardPosition]);
			_colliderGameObjectColliders.Remove(boardPosition);
		}

		/// <summary>
		/// Pipeline from wall infos to sector objects. With a limit and a cache, only that area's
		/// geometry is regenerated against the cached neighbours; otherwise everything is
		/// generated. The cache is updated before meshes are built from the result.
		/// </summary>
		protected void Generate(Int32RectArea? generationLimit)
		{
			WallGeometryRegenerationData regenerationData = (generationLimit != null && _wallGeometryInfos != null) ? new WallGeometryRegenerationData(generationLimit.Value, _wallGeometryInfos) : null;

            var wallGeometryInfoGenerator = new WallGeometryInfoGenerator(_wallInfoContainer.WallInfos, regenerationData);
			IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos = wallGeometryInfoGenerator.GenerateWallGeometryInfos();

			SaveWallGeometryInfos(generationLimit, wallGeometryInfos);

            var wallMeshInfosGenerator = new WallMeshInfoGenerator(wallGeometryInfos, WallMaterial.mainTexture.texelSize, _wallTopTextureArea, _sideColor, _topColor);
			WallMeshInfo[] wallMeshInfos = wallMeshInfosGenerator.GenerateWallMeshInfos();

			IDictionary<Int32Vector2, WallMeshInfo> sectors = CreateSectors(wallMeshInfos);
			OptimizeSectors(sectors);

			// In a partial run, sectors inside the limit that received no mesh still need an empty
			// entry, or their old objects would stay on screen after their walls disappear.
			if (generationLimit != null)
			{
				AddEmptySectors(sectors, generationLimit.Value);
			}
			
			CreateOrUpdateSectorsObjects(sectors);
		}

		/// <summary>
		/// Merges per-cell meshes into one mesh per sector by appending each cell's top, edges,
		/// sides and shadow data to its sector's buffers. A cell at board x 7, for example, goes
		/// into sector x 1 with a sector size of 5.
		/// </summary>
		protected IDictionary<Int32Vector2, WallMeshInfo> CreateSectors(WallMeshInfo[] wallMeshInfos)
		{
			Dictionary<Int32Vector2, WallMeshInfo> sectors = new Dictionary<Int32Vector2, WallMeshInfo>();

			for (int i = 0; i < wallMeshInfos.Length; i++)
			{
				WallMeshInfo wallMeshInfo = wallMeshInfos[i];

				Int32Vector2 sectorPosition = WallSectorPosition(wallMeshInfo.BoardPosition);

				WallMeshInfo sector;

				if (!sectors.TryGetValue(sectorPosition, out sector))
				{
					sector = new WallMeshInfo(sectorPosition, BW.BoardPositionToWorldPosition(sectorPosition));
					sector.InitWithEmptyData();

					sectors.Add(sectorPosition, sector);
				}

				Copy(sector.Top, wallMeshInfo.Top);
				Copy(sector.Edges, wallMeshInfo.Edges);
				Copy(sector.Sides, wallMeshInfo.Sides);
				Copy(sector.Shadow, wallMeshInfo.Shadow);
			}

			return sectors;
		}

		protected void OptimizeSectors(IDictionary<Int32Vector2, WallMeshInfo> sectors)
		{
		}

		/// <summary>
		/// Converts the limit's corners to sector positions and adds an empty mesh for every sector
		/// in that range that is missing from the result.
		/// </summary>
		protected void AddEmptySectors(IDictionary<Int32Vector2, WallMeshInfo> sectors, Int32RectArea generationLimit)
		{
			Int32Vector2 sectorLimitBottomLeft = WallSectorPosition(generationLimit.BottomLeft);
			Int32Vector2 sectorLimitTopRight = WallSectorPosition(generationLimit.TopRight);
			Int32RectArea sectorLimit = new Int32RectArea(sectorLimitBottomLeft.X, sectorLimitTopRight.X, sectorLimitBottomLeft.Y, sectorLimitTopRight.Y);

			foreach (Int32Vector2 item in sectorLimit.AllPositionRC())
			{
				if (!sectors.ContainsKey(item))
				{
					var emptySector = new WallMeshInfo(item, BW.BoardPositionToWorldPosition(item));
					emptySector.InitWithEmptyData();
					sectors.Add(item, emptySector);
				}
			}
		}

		/// <summary>
		/// The 5 by 5 block containing the changed field, widened by one full sector on each side
		/// where the field lies on the block's border, since walls in the neighbouring sector can
		/// depend on it. For block x 5..9, a field at x 5 gives x 0..9, and one at x 9 gives x
		/// 5..14.
		/// </summary>
		protected Int32RectArea GenerationLimit(Int32Vector2 addedOrRemovedFloorField)
		{
			Int32Vector2 wallSectorPosition = WallSectorPosition(addedOrRemovedFloorField);
			Int32RectArea wallSectorWallBoudingArea = WallSectorPositionToWallSectorWallBoudingArea(wallSectorPosition);

			int xMin = wallSectorWallBoudingArea.XMin;
			int xMax = wallSectorWallBoudingArea.XMax;
			int yMin = wallSectorWallBoudingArea.YMin;
			int yMax = wallSectorWallBoudingArea.YMax;

			if (addedOrRemovedFloorField.X == xMin)
			{
				xMin -= WallSectorSize.X;
			}

			if (addedOrRemovedFloorField.X == xMax)
			{
				xMax += WallSectorSize.X;
			}

			if (addedOrRemovedFloorField.Y == yMin)
			{
				yMin -= WallSectorSize.Y;
			}

			if (addedOrRemovedFloorField.Y == yMax)
			{
				yMax += WallSectorSize.Y;
			}

			return new Int32RectArea(xMin, xMax, yMin, yMax);
		}

		/// <summary>
		/// Sector (1, 2) covers cells x 5..9 and y 10..14.
		/// </summary>
		private Int32RectArea WallSectorPositionToWallSectorWallBoudingArea(Int32Vector2 wallSectorPosition)
		{
			var bottomLeftCorner = new Int32Vector2(wallSectorPosition.X * WallSectorSize.X, wallSectorPosition.Y * WallSectorSize.Y);
			
            int xMin = bottomLeftCorner.X;
			int yMin = bottomLeftCorner.Y;
			int xMax = xMin + WallSectorSize.X - 1;
			int yMax = yMin + WallSectorSize.Y - 1;

			return new Int32RectArea(xMin, xMax, yMin, yMax);
		}

		/// <summary>
		/// Maps the floor bounds, widened by the corner offsets, to the range of sectors that
		/// contain them.
		/// </summary>
		protected Int32RectArea FloorBoundingAreaToWallSectorBoundingArea(Int32RectArea floorBoundingArea)
		{
		    Int32Vector2 bottomLeftSector = WallSectorPosition(floorBoundingArea.BottomLeft + Int32Vector2.LeftDown);
            Int32Vector2 topRightSector = WallSectorPosition(floorBoundingArea.TopRight + Int32Vector2.RightUp);

		    return new Int32RectArea(bottomLeftSector.X, topRightSector.X, bottomLeftSector.Y, topRightSector.Y);
		}

		/// <summary>
		/// Inverse of sector mapping for whole ranges: sectors x -1..2 become cells x -5..14, i.e.
		/// from the first cell of the lowest sector to the last cell of the highest.
		/// </summary>
		protected Int32RectArea WallSectorBoudingAreaToWallBoundingArea(Int32RectArea wallSectorBoundingArea)
		{
			Int32RectArea wallBoundingArea = new Int32RectArea(wallSectorBoundingArea.XMin * WallSectorSize.X, (wallSectorBoundingArea.XMax + 1) * WallSectorSize.X - 1, wallSectorBoundingArea.YMin * WallSectorSize.Y, (wallSectorBoundingArea.YMax + 1) * WallSectorSize.Y - 1);
			return wallBoundingArea;
		}

		protected Int32Vector2 WallSectorPosition(Int32Vector2 wallPosition)
		{
			return new Int32Vector2(Math1D.IndexDiv(wallPosition.X, WallSectorSize.X), Math1D.IndexDiv(wallPosition.Y, WallSectorSize.Y));
		}

		/// <summary>
		/// Triangle indices from the source are given the target's prior vertex count as an offset
		/// so they keep pointing at the source's vertices once these sit after the target's
		/// existing ones.
		/// </summary>
		protected void Copy(global::Passage.Assets.Scripts.PassageBoard.MeshData target, global::Passage.Assets.Scripts.PassageBoard.MeshData source)
		{

			int verticesOffset = target.VerticesCount;

			target.AddToVertices(source.Vertices);
			target.AddToTriangles(source.Triangles, verticesOffset);
            target.AddToUv(source.Uv);
			target.AddToColors(source.Colors);
		}

		/// <summary>
		/// Each sector is destroyed before it is recreated, which also keeps the dictionary Add
		/// from hitting a duplicate key.
		/// </summary>
		protected void CreateOrUpdateSectorsObjects(IDictionary<Int32Vector2, WallMeshInfo> sectors)
		{
			foreach (KeyValuePair<Int32Vector2, WallMeshInfo> sector in sectors)
			{
				Int32Vector2 position = sector.Key;
				WallMeshInfo wallMeshInfo = sector.Value;
				string positionString = position.ToString();

				DestroyWallSector(position);

				WallSectorGameObject top = CreateObject(string.Format("Top {0}", positionString), wallMeshInfo.Top, WallMaterial, "AboveBoardObjects");
				WallSectorGameObject edges = CreateObject(string.Format("Edges {0}", positionString), wallMeshInfo.Edges, WallMaterial, "AboveBoardObjects");
				WallSectorGameObject sides = CreateObject(string.Format("Sides {0}", positionString), wallMeshInfo.Sides, WallMaterial, "AboveBoardObjects");
				WallSectorGameObject shadow = CreateObject(string.Format("Shadow {0}", positionString), wallMeshInfo.Shadow, ShadowMaterial, "WallShadow");

				// All parts share the same x and y offset; the z values set their depth, with
				// edges in front of top and sides and the shadow far behind them.
				top.GameObject.transform.position = new Vector3(0, 0.38f, -0.09f);
				edges.GameObject.transform.position = new Vector3(0, 0.38f, -0.1f);
				sides.GameObject.transform.position = new Vector3(0, 0.38f, -0.09f);
				shadow.GameObject.transform.position = new Vector3(0, 0.38f, 0.99f);

                var wallSectorGameObjects = new WallSectorGameObjects(position, top, edges, sides, shadow);

				_wallSectorsGameObjects.Add(position, wallSectorGameObjects);
			}
		}

		protected void DestroyWallSector(Int32Vector2 sectorPosition)
		{
			WallSectorGameObjects sectorGameObjects;

			if (_wallSectorsGameObjects.TryGetValue(sectorPosition, out sectorGameObjects))
			{
				sectorGameObjects.DestroyGameObjects();
				_wallSectorsGameObjects.Remove(sectorPosition);
			}
		}

		/// <summary>
		/// Builds a mesh with every normal set to Vector3.back and a renderer with shadows, light
		/// probes and reflection probes off; sorting is left to the given sorting layer.
		/// </summary>
		protected WallSectorGameObject CreateObject(string name, global::Passage.Assets.Scripts.PassageBoard.MeshData meshData, Material material, string sortingLayerName)
		{
			Mesh mesh = new Mesh();

			mesh.vertices = meshData.Vertices.ToArray();
			mesh.normals = meshData.Vertices.Select(v => Vector3.back).ToArray();
            mesh.triangles = meshData.Triangles.ToArray();
            mesh.uv = meshData.Uv != null ? meshData.Uv.ToArray() : null;
			mesh.colors = meshData.Colors != null ? meshData.Colors.ToArray() : null;

            var gameObject = new GameObject();
            gameObject.name = "Wall " + name;
			
            var meshFilter = gameObject.AddComponent<MeshFilter>();
			meshFilter.mesh = mesh;

			MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshRenderer.sharedMaterial = material;
			meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
			meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			meshRenderer.receiveShadows = false;
			meshRenderer.sortingLayerName = sortingLayerName;

			return new WallSectorGameObject(gameObject, mesh);
		}

		/// <summary>
		/// First call stores the full result as the cache. Later calls need a limit: within it,
		/// each cell is overwritten with the new geometry, or dropped from the cache when the new
		/// result has none there, and cells outside it are left as they were. A null limit with a
		/// cache present throws.
		/// </summary>
		protected void SaveWallGeometryInfos(Int32RectArea? generationLimit, IDictionary<Int32Vector2, WallGeometryInfo> wallGeometryInfos)
		{
			if (_wallGeometryInfos == null)
			{
				_wallGeometryInfos = wallGeometryInfos;
			}
			else if (generationLimit != null)
			{
				Int32RectArea area = generationLimit.Value;

				foreach(Int32Vector2 item in area.AllPositionRC())
				{
					WallGeometryInfo outValue;
					if (wallGeometryInfos.TryGetValue(item, out outValue))
					{
						_wallGeometryInfos[item] = outValue;
					}
					else if (_wallGeometryInfos.ContainsKey(item))
					{
						_wallGeometryInfos.Remove(item);
					}
				}
			}
			else
			{
				throw new System.Exception();
			}
		}

		#endregion

		#region nested types

		/// <summary>
		/// The four render objects of one sector, kept so that they can be recoloured or destroyed
		/// together.
		/// </summary>
		protected class WallSectorGameObjects
		{
            public WallSectorGameObjects (Int32Vector2 sectorPosition, WallSectorGameObject top, WallSectorGameObject edges, WallSectorGameObject sides, WallSectorGameObject shadow)
            {
                SectorPosition = sectorPosition;
                Top = top;
                Edges = edges;
                Sides = sides;
                Shadow = shadow;
            }

			public Int32Vector2 SectorPosition { get; set; }
			public WallSectorGameObject Top { get; set; }
			public WallSectorGameObject Edges { get; set; }
			public WallSectorGameObject Sides { get; set; }
			public WallSectorGameObject Shadow { get; set; }

			public void DestroyGameObjects()
			{
				Destroy(Top.GameObject);
				Destroy(Edges.GameObject);
				Destroy(Sides.GameObject);
				Destroy(Shadow.GameObject);
			}
		}

		protected class WallSectorGameObject
		{
			public WallSectorGameObject(GameObject gameObject, Mesh mesh)
			{
				GameObject = gameObject;
				Mesh = mesh;
			}

			public GameObject GameObject { get; private set; }
			public Mesh Mesh { get; private set; }
		}

        /// <summary>
        /// Colour lookups for the wall element by scheme name and part, plus a helper that fills an
        /// array with one colour.
        /// </summary>
        protected static class WallColorsDataProvider
        {
            public static Color[] CreateColors(int size, Color color)
            {
                Color[] colors = new Color[size];

                for (int i = 0; i < size; i++)
                {
                    colors[i] = color;
                }

                return colors;
            }

            public static Color GetSideColor(string colorSchemeName)
            {
                return ElementsColorsDataProvider.Get("Wall", colorSchemeName, "Side");
            }

            public static Color GetTopColor(string colorSchemeName)
            {
                return ElementsColorsDataProvider.Get("Wall", colorSchemeName, "Top");
            }
        }

		#endregion
	}
}
