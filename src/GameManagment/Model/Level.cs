namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// A campaign level's progress, stored as JSON under its id.
    /// </summary>
    public class Level : ILevel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int WorldNumber { get; set; }
        public int Number { get; set; }
        public bool IsCompleted { get; set; }
        public bool IsRunning { get; set; }
        public int? Stars { get; set; }
        public int? Score { get; set; }
        public int Coins { get; set; }
    }
}
