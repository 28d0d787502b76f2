/*
 * Holds an achievement's id and whether it is completed, both set once through the constructor.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public class Achievement
    {
        public Achievement(string id, bool isCompleted)
        {
            Id = id;
            IsCompleted = isCompleted;
        }

        public string Id { get; private set; }
        public bool IsCompleted { get; private set; }
    }
}
