/*
 * Turns any value into a string and back through generic methods.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface ISerializer
    {
        string Serialize<T>(T value);
        T Deserialize<T>(string serializedValue);
    }
}
