/*
 * Floor mesh builder. It adds or removes fields by position, checks whether a field exists, and
 * sets the surface type. Generate produces the MeshData.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;

namespace Passage.Assets.Scripts.PassageBoard.Floor
{
    public interface IFloorMeshDataGenerator
    {
        MeshData Generate();

        void Add(FieldInfo fieldInfo);

        void Remove(Int32Vector2 fieldPosition);

        bool Exists(Int32Vector2 fieldPosition);

        void SetFloorSurfaceType(FieldBoardObjectSurfaceType floorSurfaceType);
    }
}
