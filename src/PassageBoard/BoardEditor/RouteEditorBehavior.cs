/*
 * Lets the player draw a route for a board object one grid step at a time, and renders that route
 * as Unity meshes. InitializeRoute must run before StartEdit: it fills Route, a list of world
 * points, and sets ActiveNode, the cell the route grows from. StartEdit builds a static marker
 * mesh for the distinct positions in Matrix.Elements and a second mesh for the route, and starts a
 * coroutine loop that spawns a RouteTrail instance every three seconds. RouteUpdate, Undo and
 * Clear change Route and the shared RouteMeshinfo buffers together, and each change ends with
 * ReassignedMeshData pushing those buffers into the route mesh. EndEdit destroys both mesh objects
 * and stops the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    public class RouteEditorBehavior : MonoBehaviour
    {
        /// <summary>
        /// NodeMaterial is used only by the marker mesh that DrawNodes builds. RouteMaterial is
        /// used by the route mesh, whose UVs select different sub-rectangles of that one texture
        /// for line strips, passed-node markers and the active marker.
        /// </summary>
        public Material NodeMaterial;
        public Material RouteMaterial;

        /// <summary>
        /// Prefab that StartTrail instantiates. Its GetComponent&lt;RouteTrailBehavior&gt; result
        /// is used without a null check, so the prefab must carry that component.
        /// </summary>
        public GameObject RouteTrail;
        private GameObject _routeNodes;
        private GameObject _routeLines;
        private Mesh _routeLinesMesh;
        private RouteTrailBehavior _routeTrailBehavior;
        /// <summary>
        /// Holds the latest coroutine in the StartTrail chain. Each run starts its successor and
        /// overwrites this field, so stopping the value stored here ends the chain.
        /// </summary>
        private Coroutine _actualCoroutine;

        /// <summary>
        /// Route mesh data kept in three separate buffers and concatenated on every
        /// ReassignedMeshData. It is readonly, so every method edits the same instance and only its
        /// lists are replaced.
        /// </summary>
        private readonly RouteMeshinfo _meshInfo = new RouteMeshinfo();

        private bool _inEditState;

        private IBoardMatrix<IBoardObjectSet> Matrix { get; set; }

        /// <summary>
        /// World positions of the route, with the first point at the start cell. RouteUpdate and
        /// TryToDrawMultiline only append points that lie one base direction away from the last
        /// point. A cell can appear more than once.
        /// </summary>
        private List<UnityEngine.Vector2> Route { get; set; }

        /// <summary>
        /// Board cell of the object that owns the route. GetCurrentPositionInRoute looks this cell
        /// up in Route to find where the object stands.
        /// </summary>
        private Int32Vector2 ObjectPosition { get; set; }
        /// <summary>
        /// Cell from which the next segment is drawn. It normally matches the last point of Route,
        /// and GenerateActiveNodeMeshInfo draws the highlighted marker here.
        /// </summary>
        public Int32Vector2 ActiveNode { get; set; }

        public bool InEditState
        {
            get { return _inEditState; }
            // Setting true starts the trail loop at once. Unity runs StartTrail synchronously up
            // to its first yield, so Route must already be set. Setting false stops the coroutine
            // that is currently waiting.
            private set
            {
                _inEditState = value;

                if (_inEditState)
                {
                    _actualCoroutine = StartCoroutine(StartTrail());
                }

                if (!_inEditState && _actualCoroutine != null)
                {
                    StopCoroutine(_actualCoroutine);
                }
            }
        }

        #region Set up

        /// <summary>
        /// Takes a saved route, if one exists, or starts a fresh one at the object's cell. Must be
        /// called before StartEdit or any editing method, because they all dereference Route and
        /// Matrix.
        /// </summary>
        public void InitializeRoute(UnityEngine.Vector2[] route, Int32Vector2 objectPosition, IBoardMatrix<IBoardObjectSet> matrix)
        {
            // With no saved route, the route holds a single point at the object's cell, and that
            // cell is also the active node.
            if (route == null || route.Length == 0)
            {
                ActiveNode = objectPosition;
                Route = new List<UnityEngine.Vector2>();
                Route.Add(BW.BoardPositionToWorldPosition(ActiveNode));
            }
            else
            {
                // A saved route resumes from its last point, so new segments attach to where it
                // ended, not to where the object stands.
                ActiveNode = BW.WorldPositionToBoardPosition(route[route.Length - 1]);
                Route = RemapRoute(route);
            }
            ObjectPosition = objectPosition;
            Matrix = matrix;
        }

        /// <summary>
        /// Rebuilds a saved route so that consecutive points are single steps. Each leg is cut by
        /// repeatedly subtracting the world value of a unit direction. For example, if right is (1,
        /// 0), the leg (0,0)→(3,0) adds (1,0) and (2,0), leaving (1,0) in singleVector. The next
        /// loop iteration then adds (3,0) itself. X steps are taken before Y steps.
        /// </summary>
        private List<UnityEngine.Vector2> RemapRoute(UnityEngine.Vector2[] route)
        {
            var newRoute = new List<UnityEngine.Vector2>();
            var routeCount = route.Count();
            var right = BW.BoardPositionToWorldPosition(Int32Vector2.Right);
            var left = BW.BoardPositionToWorldPosition(Int32Vector2.Left);
            var up = BW.BoardPositionToWorldPosition(Int32Vector2.Up);
            var down = BW.BoardPositionToWorldPosition(Int32Vector2.Down);
            for (var i = 0; i < routeCount; i++)
            {
                newRoute.Add(route[i]);
                if (i + 1 < routeCount)
                {
                    var singleVector = route[i + 1] - route[i];
                    // The 0.01 margin stops the loop once exactly one step is left. The last step
                    // comes from adding route[i + 1] on the next iteration, so the end point is
                    // taken from the input rather than from accumulated float sums.
                    while (singleVector.x > right.x + 0.01f)
                    {
                        AddRouteVector(right, ref singleVector, ref newRoute);
                    }
                    while (singleVector.x < left.x - 0.01f)
                    {
                        AddRouteVector(left, ref singleVector, ref newRoute);
                    }
                    while (singleVector.y > up.y + 0.01f)
                    {
                        AddRouteVector(up, ref singleVector, ref newRoute);
                    }
                    while (singleVector.y < down.y - 0.01f)
                    {
                        AddRouteVector(down, ref singleVector, ref newRoute);
                    }
                }
            }
            return newRoute;
        }

        /// <summary>
        /// Appends one step after the current last point and shortens the remaining leg by the same
        /// vector. newRoute must already be non-empty, which holds because RemapRoute adds route[i]
        /// before calling this.
        /// </summary>
        private static void AddRouteVector(UnityEngine.Vector2 vector, ref UnityEngine.Vector2 singleVector, ref List<UnityEngine.Vector2> newRoute)
        {
            newRoute.Add(newRoute[newRoute.Count - 1] + vector);
            singleVector -= vector;
        }

        /// <summary>
        /// The order matters: the trail coroutine starts first and reads Route immediately, then
        /// the marker grid and the route mesh are built.
        /// </summary>
        public void StartEdit()
        {
            InEditState = true;
            DrawNodes();
            DrawRoute();
        }

        #endregion Set up

        #region Nodes draw

        /// <summary>
        /// Builds a standalone mesh with one 0.16-wide quad per occupied board position. Every quad
        /// uses the full 0..1 UV range of NodeMaterial. This mesh is never updated while editing;
        /// EndEdit destroys it.
        /// </summary>
        private void DrawNodes()
        {
            // Distinct keeps one marker per position when several elements share a cell.
            var activeBoardObjectSets = Matrix.Elements.ToList().Select(x => x.Position).Distinct().ToList();
            
            _routeNodes = new GameObject("RouteNodes");
            // The markers sit at z = -0.14, while the route mesh sits at -0.15, so the two layers
            // never share a depth.
            _routeNodes.transform.position = new UnityEngine.Vector3(0, 0, -0.14f);
            var filter = _routeNodes.AddComponent<MeshFilter>();
            var mesh = new Mesh();
            mesh.name = "RouteNodes Mesh";

            var vertices = new List<UnityEngine.Vector3>();
            var uvs = new List<UnityEngine.Vector2>();
            var triangules = new List<int>();
            foreach (var object_ in activeBoardObjectSets)
            {
                vertices.AddRange(GetNodeVertices(object_));
                
                uvs.Add(new UnityEngine.Vector2(1.0f, 1.0f));
                uvs.Add(new UnityEngine.Vector2(0.0f, 1.0f));
                uvs.Add(new UnityEngine.Vector2(0.0f, 0.0f));
                uvs.Add(new UnityEngine.Vector2(1.0f, 0.0f));

                // GetTriangules is called after the quad's four vertices are added, so the count
                // it receives points past the new quad, and it indexes back into it.
                triangules.AddRange(GetTriangules(vertices.Count));
            }

            mesh.vertices = vertices.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = triangules.ToArray();

            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            filter.mesh = mesh;

            var renderer = _routeNodes.AddComponent<MeshRenderer>();
            renderer.material = NodeMaterial;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;
            renderer.sortingLayerName = "AboveWall";
        }

        /// <summary>
        /// Returns the two triangles of the quad that ends at verticesCount: (v0,v1,v2) and
        /// (v0,v2,v3). For example, with 8 vertices it gives 4,5,6 and 4,6,7. Passing a count below
        /// 4 would produce negative indices.
        /// </summary>
        private static List<int> GetTriangules(int verticesCount)
        {
            return new List<int>
            {
                verticesCount - 4, 1 + verticesCount - 4, 2 + verticesCount - 4,
                verticesCount - 4, 2 + verticesCount - 4, 3 + verticesCount - 4
            };
        }

        /// <summary>
        /// Builds a 0.06-thick strip that starts at the centre of position and runs
        /// BoardObjectWorldSizeDiv2 toward direction. Only the four base directions are handled;
        /// any other direction leaves all coordinates at 0, which gives a zero-size quad at the
        /// origin.
        /// </summary>
        private static List<UnityEngine.Vector3> GetLineVertices(Int32Vector2 position, Int32Vector2 direction)
        {
            float rx = 0;
            float ry = 0;
            float lx = 0;
            float ly = 0;
            if (direction == Int32Vector2.Right)
            {
                rx = BW.BoardPositionToWorldPosition(position.X) + BW.BoardObjectWorldSizeDiv2;
                ry = BW.BoardPositionToWorldPosition(position.Y) + 0.03f;
                lx = BW.BoardPositionToWorldPosition(position.X);
                ly = BW.BoardPositionToWorldPosition(position.Y) - 0.03f;
            }
            if (direction == Int32Vector2.Up)
            {
                rx = BW.BoardPositionToWorldPosition(position.X) + 0.03f;
                ry = BW.BoardPositionToWorldPosition(position.Y) + BW.BoardObjectWorldSizeDiv2;
                lx = BW.BoardPositionToWorldPosition(position.X) - 0.03f;
                ly = BW.BoardPositionToWorldPosition(position.Y);
            }
            if (direction == Int32Vector2.Left)
            {
                rx = BW.BoardPositionToWorldPosition(position.X);
                ry = BW.BoardPositionToWorldPosition(position.Y) + 0.03f;
                lx = BW.BoardPositionToWorldPosition(position.X) - BW.BoardObjectWorldSizeDiv2;
                ly = BW.BoardPositionToWorldPosition(position.Y) - 0.03f;
            }
            if (direction == Int32Vector2.Down)
            {
                rx = BW.BoardPositionToWorldPosition(position.X) + 0.03f;
                ry = BW.BoardPositionToWorldPosition(position.Y);
                lx = BW.BoardPositionToWorldPosition(position.X) - 0.03f;
                ly = BW.BoardPositionToWorldPosition(position.Y) - BW.BoardObjectWorldSizeDiv2;
            }
            
            // Vertices are always ordered (lx,ly), (lx,ry), (rx,ry), (rx,ly), the same order every
            // quad builder here uses, so GetTriangules and the four-entry UV lists line up with
            // them.
            var firstVertex = new UnityEngine.Vector2(lx, ly);
            var secondVertex = new UnityEngine.Vector2(lx, ry);
            var threeVertex = new UnityEngine.Vector2(rx, ry);
            var fourVertex = new UnityEngine.Vector2(rx, ly);

            return new List<UnityEngine.Vector3> { firstVertex, secondVertex, threeVertex, fourVertex };
        }

        /// <summary>
        /// Same 0.26-wide square as GetActiveNodeVertices. The two markers are told apart only by
        /// their UVs: GetNodeUv here, GetActiveNodeUv there.
        /// </summary>
        private static List<UnityEngine.Vector3> GetLineNodeVertices(Int32Vector2 position)
        {
            float rx = BW.BoardPositionToWorldPosition(position.X) + 0.13f;
            float ry = BW.BoardPositionToWorldPosition(position.Y) + 0.13f;
            float lx = BW.BoardPositionToWorldPosition(position.X) - 0.13f;
            float ly = BW.BoardPositionToWorldPosition(position.Y) - 0.13f;

            var firstVertex = new UnityEngine.Vector2(lx, ly);
            var secondVertex = new UnityEngine.Vector2(lx, ry);
            var threeVertex = new UnityEngine.Vector2(rx, ry);
            var fourVertex = new UnityEngine.Vector2(rx, ly);
            return new List<UnityEngine.Vector3> { firstVertex, secondVertex, threeVertex, fourVertex };
        }

        /// <summary>
        /// Smaller 0.16-wide square, used only for the static marker grid.
        /// </summary>
        private static List<UnityEngine.Vector3> GetNodeVertices(Int32Vector2 position)
        {
            float rx = BW.BoardPositionToWorldPosition(position.X) + 0.08f;
            float ry = BW.BoardPositionToWorldPosition(position.Y) + 0.08f;
            float lx = BW.BoardPositionToWorldPosition(position.X) - 0.08f;
            float ly = BW.BoardPositionToWorldPosition(position.Y) - 0.08f;

            var firstVertex = new UnityEngine.Vector2(lx, ly);
            var secondVertex = new UnityEngine.Vector2(lx, ry);
            var threeVertex = new UnityEngine.Vector2(rx, ry);
            var fourVertex = new UnityEngine.Vector2(rx, ly);
            return new List<UnityEngine.Vector3> { firstVertex, secondVertex, threeVertex, fourVertex };
        }

        private static List<UnityEngine.Vector3> GetActiveNodeVertices(Int32Vector2 position)
        {
            float rx = BW.BoardPositionToWorldPosition(position.X) + 0.13f;
            float ry = BW.BoardPositionToWorldPosition(position.Y) + 0.13f;
            float lx = BW.BoardPositionToWorldPosition(position.X) - 0.13f;
            float ly = BW.BoardPositionToWorldPosition(position.Y) - 0.13f;

            var firstVertex = new UnityEngine.Vector2(lx, ly);
            var secondVertex = new UnityEngine.Vector2(lx, ry);
            var threeVertex = new UnityEngine.Vector2(rx, ry);
            var fourVertex = new UnityEngine.Vector2(rx, ly);
            return new List<UnityEngine.Vector3> { firstVertex, secondVertex, threeVertex, fourVertex };
        }
        
        /// <summary>
        /// Picks the texture region for a strip by its direction. Right and Left use horizontal
        /// regions, Up and Down use vertical ones, and the opposite directions are offset slightly.
        /// Any other direction returns an empty list.
        /// </summary>
        private static List<UnityEngine.Vector2> GetUv(Int32Vector2 directionPrev)
        {
            var uv = new List<UnityEngine.Vector2>();
            if (directionPrev == Int32Vector2.Right)
            {
                uv.Add(new UnityEngine.Vector2(0.02f, 0.02f));
                uv.Add(new UnityEngine.Vector2(0.02f, 0.08f));
                uv.Add(new UnityEngine.Vector2(0.64f, 0.08f));
                uv.Add(new UnityEngine.Vector2(0.64f, 0.02f));
            }
            if (directionPrev == Int32Vector2.Up)
            {
                uv.Add(new UnityEngine.Vector2(0.02f, 0.10f));
                uv.Add(new UnityEngine.Vector2(0.02f, 0.74f));
                uv.Add(new UnityEngine.Vector2(0.08f, 0.74f));
                uv.Add(new UnityEngine.Vector2(0.08f, 0.10f));
            }
            if (directionPrev == Int32Vector2.Left)
            {
                uv.Add(new UnityEngine.Vector2(0.06f, 0.02f));
                uv.Add(new UnityEngine.Vector2(0.06f, 0.08f));
                uv.Add(new UnityEngine.Vector2(0.68f, 0.08f));
                uv.Add(new UnityEngine.Vector2(0.68f, 0.02f));
            }
            if (directionPrev == Int32Vector2.Down)
            {
                uv.Add(new UnityEngine.Vector2(0.02f, 0.14f));
                uv.Add(new UnityEngine.Vector2(0.02f, 0.78f));
                uv.Add(new UnityEngine.Vector2(0.08f, 0.78f));
                uv.Add(new UnityEngine.Vector2(0.08f, 0.14f));
            }
            return uv;
        }

        /// <summary>
        /// Texture region for markers on cells the route has passed through. It lies beside
        /// GetActiveNodeUv's region on the same texture.
        /// </summary>
        private static List<UnityEngine.Vector2> GetNodeUv()
        {
            return new List<UnityEngine.Vector2>
            {
                new UnityEngine.Vector2(0.1f, 0.1f), new UnityEngine.Vector2(0.1f, 0.36f), new UnityEngine.Vector2(0.36f, 0.36f), new UnityEngine.Vector2(0.36f, 0.1f)
            };
        }

        private static List<UnityEngine.Vector2> GetActiveNodeUv()
        {
            return new List<UnityEngine.Vector2>
            {
                new UnityEngine.Vector2(0.1f, 0.4f), new UnityEngine.Vector2(0.1f, 0.66f), new UnityEngine.Vector2(0.36f, 0.66f), new UnityEngine.Vector2(0.36f, 0.4f)
            };
        }

        #endregion Nodes draw

        #region Line draw

        /// <summary>
        /// Adds one segment to the route mesh. The route mesh is created on first use, and the
        /// whole mesh is rebuilt afterwards. The marker goes on prevPosition, the cell being left,
        /// and the active marker is regenerated for ActiveNode, so callers must update ActiveNode
        /// before calling this.
        /// </summary>
        private void DrawLine(Int32Vector2 position, Int32Vector2 prevPosition)
        {
            if (_routeLines == null)
            {
                CreateMesh();
            }

            GenerateLineMeshInfo(position, prevPosition);
            GenerateLineNodeMeshInfo(prevPosition);
            GenerateActiveNodeMeshInfo();
            
            ReassignedMeshData();
        }

        /// <summary>
        /// Pushes all three buffers into the route mesh. Without a mesh, the buffers keep their
        /// data for the next push.
        /// </summary>
        private void ReassignedMeshData()
        {
            if (_routeLinesMesh == null)
            {
                return;
            }

            // Clear comes first so that the old triangle indices never refer past a shorter new
            // vertex array while the data is being replaced.
            _routeLinesMesh.Clear();
            _routeLinesMesh.vertices = _meshInfo.GetVertices();
            _routeLinesMesh.uv = _meshInfo.GetUv();
            _routeLinesMesh.triangles = _meshInfo.GetTriangles();
            var normals = new UnityEngine.Vector3[_routeLinesMesh.vertices.Length];
            for (var i = 0; i < _routeLinesMesh.vertices.Length; i++)
            {
                // correction for reverse normals with zScale < 0
                normals[i] = -UnityEngine.Vector3.forward;
            }
            _routeLinesMesh.normals = normals;
        }

        #endregion Line draw

        #region Edit route
        
        /// <summary>
        /// On each pass, if the object's cell is on a route with at least two points, spawns a
        /// RouteTrail at that point. It then waits three seconds and starts a new copy of itself,
        /// so the loop runs until InEditState turns false.
        /// </summary>
        private IEnumerator StartTrail()
        {

            var currentStep = GetCurrentPositionInRoute();

            // GetCurrentPositionInRoute returns -1 when the object's cell is not on the route, and
            // no trail is spawned in that case.
            if (Route.Count > 1 && currentStep >= 0 && Route.Count > currentStep)
            {
                var firstPosition = Route[currentStep];
                var defaultRotation = Quaternion.identity;
                var routeTrail = Instantiate(RouteTrail, firstPosition, defaultRotation);
                _routeTrailBehavior = routeTrail.GetComponent<RouteTrailBehavior>();
                // GetRouteVector returns a new array, so later edits to Route do not change the
                // trail's copy.
                _routeTrailBehavior.InitiateTrail(GetRouteVector, GetCurrentPositionInRoute());
            }

            yield return new WaitForSeconds(3);
            _actualCoroutine = StartCoroutine(StartTrail());
        }
        
        /// <summary>
        /// Rebuilds the whole route mesh from Route: two half-strips per consecutive pair, a marker
        /// on the earlier point of each pair, then the active marker. CreateMesh runs
        /// unconditionally and clears the buffers first.
        /// </summary>
        private void DrawRoute()
        {
            CreateMesh();

            if (Route.Count > 1)
            {
                Nullable<UnityEngine.Vector2> prev = null;
                // prev trails position by one point, so the first point only seeds prev and each
                // later point draws the segment that ends at it.
                foreach (var position in Route)
                {
                    var point = BW.WorldPositionToBoardPosition(position);
                    if (prev != null)
                    {
                        var prevPosition = BW.WorldPositionToBoardPosition(prev.Value);
                        GenerateLineMeshInfo(point, prevPosition);
                        GenerateLineNodeMeshInfo(prevPosition);
                    }
                    prev = position;
                }
            }
            else if (!Route.Any())
            {
                // Route can be empty here after Destroy(); the active cell is put back as the
                // single starting point.
                Route.Add(BW.BoardPositionToWorldPosition(ActiveNode));
            }

            GenerateActiveNodeMeshInfo();
            ReassignedMeshData();
        }

        /// <summary>
        /// Creates the GameObject and mesh for route lines and empties the shared buffers, so
        /// whatever is drawn next starts from nothing.
        /// </summary>
        private void CreateMesh()
        {
            _routeLines = new GameObject("RouteLines");
            _routeLines.transform.position = new UnityEngine.Vector3(0, 0, -0.15f);
            var filter = _routeLines.AddComponent<MeshFilter>();
            _routeLinesMesh = new Mesh();
            _routeLinesMesh.name = "RouteLines Mesh ";
            filter.mesh = _routeLinesMesh;

            var renderer = _routeLines.AddComponent<MeshRenderer>();
            renderer.material = RouteMaterial;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;
            renderer.sortingLayerName = "AboveWall";

            if (_meshInfo != null)
            {
                _meshInfo.Clear();
            }
        }

        /// <summary>
        /// A segment is two strips, one from each end pointing toward the other, each
        /// BoardObjectWorldSizeDiv2 long. Every call adds 8 vertices, 8 UVs and 12 indices, the
        /// exact amounts RemoveLastLine takes off. Triangle indices are local to LineMesh.
        /// </summary>
        private void GenerateLineMeshInfo(Int32Vector2 position, Int32Vector2 prevPosition)
        {
            _meshInfo.LineMesh.Vertices.AddRange(GetLineVertices(prevPosition, position - prevPosition));
            _meshInfo.LineMesh.Uv.AddRange(GetUv(position - prevPosition));
            _meshInfo.LineMesh.Triangles.AddRange(GetTriangules(_meshInfo.LineMesh.Vertices.Count));

            _meshInfo.LineMesh.Vertices.AddRange(GetLineVertices(position, prevPosition - position));
            _meshInfo.LineMesh.Uv.AddRange(GetUv(prevPosition - position));
            _meshInfo.LineMesh.Triangles.AddRange(GetTriangules(_meshInfo.LineMesh.Vertices.Count));
        }

        /// <summary>
        /// Adds 4 vertices, 4 UVs and 6 local indices to NodeMesh, matching what RemoveLastLine
        /// removes.
        /// </summary>
        private void GenerateLineNodeMeshInfo(Int32Vector2 prevPosition)
        {
            _meshInfo.NodeMesh.Vertices.AddRange(GetLineNodeVertices(prevPosition));
            _meshInfo.NodeMesh.Uv.AddRange(GetNodeUv());
            _meshInfo.NodeMesh.Triangles.AddRange(GetTriangules(_meshInfo.NodeMesh.Vertices.Count));
        }

        /// <summary>
        /// Replaces LastNodeMesh outright rather than appending, so after any call it holds exactly
        /// the single marker for the current ActiveNode.
        /// </summary>
        private void GenerateActiveNodeMeshInfo()
        {
            _meshInfo.LastNodeMesh.Vertices = GetActiveNodeVertices(ActiveNode);
            _meshInfo.LastNodeMesh.Uv = GetActiveNodeUv();
            _meshInfo.LastNodeMesh.Triangles = GetTriangules(_meshInfo.LastNodeMesh.Vertices.Count);
        }
        
        /// <summary>
        /// Tells the caller whether a touch could extend the route. It must be in the matrix and be
        /// the active cell or one base step from it, and the step from the route's last point to it
        /// must not already be in the route in either direction.
        /// </summary>
        public bool IsPossibleNodesToDraw(Int32Vector2 touchPosition)
        {
            //no need object size 1x1
            if (Matrix.InRange(touchPosition))
            {
                if ((touchPosition == ActiveNode || Int32Vector2.BaseDirections.Contains(touchPosition - ActiveNode))
                    && (Route.Count == 0 || !IsLineInRoute(Route[Route.Count - 1], BW.BoardPositionToWorldPosition(touchPosition))))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extends the route by one step when the cell is adjacent to ActiveNode. Otherwise it
        /// hands off to TryToDrawMultiline for straight runs. Out-of-range cells are ignored.
        /// </summary>
        public void RouteUpdate(Int32Vector2 position)
        {
            if (!Matrix.InRange(position))
            {
                return;
            }

            if (!Int32Vector2.BaseDirections.Contains(position - ActiveNode))
            {
                TryToDrawMultiline(position);
                return;
            }

            var nodePosition = BW.BoardPositionToWorldPosition(position);

            // Route is never empty after InitializeRoute or Clear, so reaching this means the
            // route was not set up.
            if (Route.Count == 0)
            {
                throw new InvalidOperationException("Cannot update route - no first element");
            }
            // A repeated touch on the last point, or a step that would walk back along an existing
            // segment, changes nothing.
            if (Route[Route.Count - 1] != nodePosition && !IsLineInRoute(Route[Route.Count - 1], nodePosition))
            {
                var prevNode = Route[Route.Count - 1];
                Route.Add(nodePosition);
                // ActiveNode is set before DrawLine because GenerateActiveNodeMeshInfo reads it to
                // place the active marker.
                ActiveNode = position;
                DrawLine(position, BW.WorldPositionToBoardPosition(prevNode));

                if ((_routeTrailBehavior != null))
                {
                    _routeTrailBehavior.MovingStateEnd();
                }
            }
        }

        /// <summary>
        /// Handles a touch several cells away in a straight line from ActiveNode by adding every
        /// step in between. Diagonal or identical cells return without change. For example,
        /// ActiveNode (2,5) and touch (5,5) give the list (2,5),(3,5),(4,5),(5,5), which makes
        /// three steps.
        /// </summary>
        private void TryToDrawMultiline(Int32Vector2 position)
        {
            if (ActiveNode == position)
            {
                return;
            }

            var direction = GetVectorSimpleDirection(ActiveNode, position);

            if (direction == Int32Vector2.Zero)
            {
                return;
            }

            // ActiveNode heads the list so that each later entry has a predecessor to draw from.
            var touchedNodesToDraw = new List<Int32Vector2> {ActiveNode};

            if (direction == Int32Vector2.Right)
            {
                for (var i = ActiveNode.X + 1; i <= position.X; i++)
                {
                    touchedNodesToDraw.Add(new Int32Vector2(i, ActiveNode.Y));
                }
            }

            if (direction == Int32Vector2.Left)
            {
                for (var i = ActiveNode.X - 1; i >= position.X; i--)
                {
                    touchedNodesToDraw.Add(new Int32Vector2(i, ActiveNode.Y));
                }
            }

            if (direction == Int32Vector2.Up)
            {
                for (var i = ActiveNode.Y + 1; i <= position.Y; i++)
                {
                    touchedNodesToDraw.Add(new Int32Vector2(ActiveNode.X, i));
                }
            }

            if (direction == Int32Vector2.Down)
            {
                for (var i = ActiveNode.Y - 1; i >= position.Y; i--)
                {
                    touchedNodesToDraw.Add(new Int32Vector2(ActiveNode.X, i));
                }
            }

            for (var i = 1; i < touchedNodesToDraw.Count; i++) //first node - draw node in next updating
            {
                //no need object size 1x1
                if (!Matrix.InRange(touchedNodesToDraw[i])
                    || IsLineInRoute(BW.BoardPositionToWorldPosition(touchedNodesToDraw[i - 1]),
                        BW.BoardPositionToWorldPosition(touchedNodesToDraw[i])))
                {
                    return;
                }
            }

            // This loop runs only if every step passed the check above, so a run that is blocked
            // anywhere adds nothing at all. ActiveNode advances before each DrawLine so the active
            // marker follows the run.
            for (var i = 1; i < touchedNodesToDraw.Count; i++)
            {
                Route.Add(BW.BoardPositionToWorldPosition(touchedNodesToDraw[i]));
                ActiveNode = touchedNodesToDraw[i];
                DrawLine(touchedNodesToDraw[i], touchedNodesToDraw[i - 1]);
            }

            if ((_routeTrailBehavior != null))
            {
                _routeTrailBehavior.MovingStateEnd();
            }
        }

        /// <summary>
        /// Returns the base direction from vectorFrom to vectorTo when the two share a row or
        /// column. It returns Zero for diagonals and for equal cells.
        /// </summary>
        private Int32Vector2 GetVectorSimpleDirection(Int32Vector2 vectorFrom, Int32Vector2 vectorTo)
        {
            if (vectorFrom.X != vectorTo.X && vectorFrom.Y != vectorTo.Y)
            {
                return Int32Vector2.Zero;
            }

            var vector = vectorTo - vectorFrom;
            if (vector.X > 0)
            {
                return Int32Vector2.Right;
            }

            if (vector.X < 0)
            {
                return Int32Vector2.Left;
            }
            if (vector.Y > 0)
            {
                return Int32Vector2.Up;
            }

            if (vector.Y < 0)
            {
                return Int32Vector2.Down;
            }

            return Int32Vector2.Zero;
        }

        /// <summary>
        /// Looks at every occurrence of vectorFrom, since a cell may be visited more than once. It
        /// reports true when either neighbour equals vectorTo, so a segment counts as used
        /// whichever way it was walked. Unity's Vector2 == compares with a small tolerance.
        /// </summary>
        private bool IsLineInRoute(UnityEngine.Vector2 vectorFrom, UnityEngine.Vector2 vectorTo)
        {
            for (var i = 0; i < Route.Count; i++)
            {
                if (Route[i] == vectorFrom)
                {
                    if ((i - 1 >= 0) && Route[i - 1] == vectorTo)
                    {
                        return true;
                    }

                    if ((i + 1 < Route.Count) && Route[i + 1] == vectorTo)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for an empty route; otherwise it returns a fresh array.
        /// </summary>
        public UnityEngine.Vector2[] GetRouteVector
        {
            get { return !Route.Any() ? null : Route.ToArray(); }
        }
        
        /// <summary>
        /// Returns the board direction of the route's first step from the object's cell. It uses
        /// the next point, or the previous one when the object stands on the last point.
        /// </summary>
        public UnityEngine.Vector2 GetFirstDirection()
        {
            var currentPositionIndex = GetCurrentPositionInRoute();
            if (Route == null || Route.Count < 2 || currentPositionIndex < 0 || Route.Count <= currentPositionIndex)
            {
                // With no usable step, or with the object's cell off the route, the direction
                // defaults to down.
                return UnityEngine.Vector2.down;
            }

            var first = Route[currentPositionIndex];
            UnityEngine.Vector2 second;
            if (Route.Count > currentPositionIndex + 1)
            {
                second = Route[currentPositionIndex + 1];
            }
            else if (Route[Route.Count - 1] == Route[0])
            {
                second = Route[0];
            }
            else
            {
                second = Route[currentPositionIndex - 1];
            }

            // The world difference between two route points is passed through
            // BW.WorldPositionToBoardPosition, and its integer X and Y are returned as a Vector2.
            var direction = BW.WorldPositionToBoardPosition(second - first);

            return new UnityEngine.Vector2(direction.X, direction.Y);
        }

        /// <summary>
        /// Destroys both mesh objects and stops the trail loop. Route and the buffers are kept, so
        /// StartEdit can rebuild them later.
        /// </summary>
        public void EndEdit()
        {
            Destroy(_routeNodes);
            RemoveRouteLines();
            InEditState = false;

            if ((_routeTrailBehavior != null))
            {
                _routeTrailBehavior.MovingStateEnd();
            }
        }

        /// <summary>
        /// Drops the last step and makes the new last point active. A one-point route is left
        /// alone, so the start point can never be undone.
        /// </summary>
        public void Undo()
        {
            if (Route.Count < 2)
            {
                return;
            }

            Route.RemoveAt(Route.Count - 1);
            ActiveNode = BW.WorldPositionToBoardPosition(Route[Route.Count - 1]);

            // Removes the last segment's two strips and its marker, then replaces the active
            // marker, keeping the buffers in step with Route.
            _meshInfo.RemoveLastLine();
            GenerateActiveNodeMeshInfo();
            
            ReassignedMeshData();
        }

        /// <summary>
        /// Resets the route to a single point at the object's cell. Only the active marker is left
        /// in the route mesh, which is pushed at once.
        /// </summary>
        public void Clear()
        {
            Route = new List<UnityEngine.Vector2>();
            ActiveNode = ObjectPosition;
            Route.Add(BW.BoardPositionToWorldPosition(ActiveNode));

            _meshInfo.Clear();

            GenerateActiveNodeMeshInfo();
            ReassignedMeshData();

            if ((_routeTrailBehavior != null))
            {
                _routeTrailBehavior.MovingStateEnd();
            }
        }

        public void Destroy()
        {
            // Route becomes empty rather than null, so methods that read Route.Count keep working
            // until InitializeRoute runs again.
            Route = new List<UnityEngine.Vector2>();
            ActiveNode = ObjectPosition;
            // The buffers are emptied but not pushed to the mesh here, so the visible lines change
            // only on the next ReassignedMeshData or when EndEdit destroys them.
            _meshInfo.Clear();

            if ((_routeTrailBehavior != null))
            {
                _routeTrailBehavior.MovingStateEnd();
            }
        }

        private void RemoveRouteLines()
        {
            // With one argument, this call resolves to UnityEngine.Object.Destroy, not to the
            // parameterless Destroy above.
            Destroy(_routeLines);
        }

        /// <summary>
        /// Moves the owning object. A route that still contains the new cell is kept. Otherwise the
        /// route is cleared so it restarts at the new cell, and a one-point route is restarted as
        /// well.
        /// </summary>
        public void SetObjectPosition(Int32Vector2 position)
        {
            ObjectPosition = position;
            if (Route == null || !Route.Any())
            {
                ActiveNode = ObjectPosition;
                return;
            }

            if (!RouteCorrectForPosition(position) || Route.Count == 1)
            {
                ObjectPosition = position;
                Clear();
            }
        }

        /// <summary>
        /// Index of the object's cell in Route, or -1 from IndexOf when the cell is absent; the
        /// first occurrence wins when the cell repeats. A null or empty route also resets
        /// ActiveNode and returns 0, so callers still check Route.Count before indexing.
        /// </summary>
        private int GetCurrentPositionInRoute()
        {
            if (Route == null || !Route.Any())
            {
                ActiveNode = ObjectPosition;
                return 0;
            }

            var position = BW.BoardPositionToWorldPosition(ObjectPosition);
            return Route.IndexOf(position);
        }

        /// <summary>
        /// A route with one point or none fits any position. A longer route fits only if the
        /// position's world point lies on it.
        /// </summary>
        public bool RouteCorrectForPosition(Int32Vector2 position)
        {
            if (Route == null || Route.Count <= 1)
            {
                return true;
            }

            var pointPosition = BW.BoardPositionToWorldPosition(position);
            if (!Route.Contains(pointPosition))
            {
                return false;
            }

            return true;
        }

        public bool RouteCorrectForCurrentPosition()
        {
            return RouteCorrectForPosition(ObjectPosition);
        }

        #endregion Edit route

        /// <summary>
        /// Three parallel lists for one group of quads. Each quad adds 4 vertices, 4 UVs and 6
        /// triangle indices, numbered from the start of this group.
        /// </summary>
        private class MeshInfo
        {
            public List<UnityEngine.Vector3> Vertices;
            public List<UnityEngine.Vector2> Uv;
            public List<int> Triangles;

            public MeshInfo()
            {
                Vertices = new List<UnityEngine.Vector3>();
                Uv = new List<UnityEngine.Vector2>();
                Triangles = new List<int>();
            }
        }

        /// <summary>
        /// Splits the route mesh into segment strips, passed-node markers and the active marker, so
        /// Undo can trim the ends of the first two while the third is swapped wholesale.
        /// </summary>
        private class RouteMeshinfo
        {
            public MeshInfo LineMesh;
            public MeshInfo NodeMesh;
            public MeshInfo LastNodeMesh;

            public RouteMeshinfo()
            {
                Clear();
            }

            /// <summary>
            /// Concatenates the groups in the fixed order line, node, last node. GetUv and
            /// GetTriangles use the same order.
            /// </summary>
            public UnityEngine.Vector3[] GetVertices()
            {
                var vertices = LineMesh.Vertices.Select(x => x).ToList();
                vertices.AddRange(NodeMesh.Vertices);
                vertices.AddRange(LastNodeMesh.Vertices);
                return vertices.ToArray();
            }

            public UnityEngine.Vector2[] GetUv()
            {
                var uv = LineMesh.Uv.Select(x => x).ToList();
                uv.AddRange(NodeMesh.Uv);
                uv.AddRange(LastNodeMesh.Uv);
                return uv.ToArray();
            }

            public int[] GetTriangles()
            {
                var triangles = LineMesh.Triangles.Select(x => x).ToList();
                var nodeTriangles = NodeMesh.Triangles;
                var lastNodeTriangles = LastNodeMesh.Triangles;
                // Each group's triangle indices are shifted by the vertex count of the groups
                // before it, using Uv counts as vertex counts. For example, 8 line vertices and 4
                // node vertices shift the node indices by 8 and the active marker's by 12.
                var offset = LineMesh.Uv.Count;
                triangles.AddRange(nodeTriangles.Select(x => x + offset));
                offset += NodeMesh.Uv.Count;
                triangles.AddRange(lastNodeTriangles.Select(x => x + offset));
                return triangles.ToArray();
            }

            /// <summary>
            /// Removes exactly one segment's worth of data: 8 vertices and UVs plus 12 indices from
            /// the lines, and 4, 4 and 6 from the markers. RemoveRange throws if less than that is
            /// present.
            /// </summary>
            public void RemoveLastLine()
            {
                LineMesh.Vertices.RemoveRange(LineMesh.Vertices.Count - 8, 8);
                LineMesh.Uv.RemoveRange(LineMesh.Uv.Count - 8, 8);
                LineMesh.Triangles.RemoveRange(LineMesh.Triangles.Count - 12, 12);
                NodeMesh.Vertices.RemoveRange(NodeMesh.Vertices.Count - 4, 4);
                NodeMesh.Uv.RemoveRange(NodeMesh.Uv.Count - 4, 4);
                NodeMesh.Triangles.RemoveRange(NodeMesh.Triangles.Count - 6, 6);
            }

            /// <summary>
            /// Replaces all three groups with new empty lists rather than clearing them, and the
            /// constructor calls this so the groups are never null.
            /// </summary>
            public void Clear()
            {
                LineMesh = new MeshInfo();
                NodeMesh = new MeshInfo();
                LastNodeMesh = new MeshInfo();
            }
        }
    }
}
