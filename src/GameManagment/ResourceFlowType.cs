/*
 * Direction of a resource change, Add or Substract, as passed to ChangeResource.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum ResourceFlowType
    {
        Add = 0,
        Substract = 1
    }
}
