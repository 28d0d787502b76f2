namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Counts of the fields and objects on the board being edited (checked against the castle's
    /// capacities), and the object whose timed upgrade has finished or is still running.
    /// </summary>
    public class BoardEditorInfo
    {
        public static readonly BoardEditorInfo Instance = new BoardEditorInfo();

        private BoardEditorInfo()
        {
        }

        public int FieldsCount { get; private set; }

        public int ObjectsCount { get; private set; }

        /// <summary>
        /// Guid of the object whose upgrade finished while the board was built; the builder sets
        /// UpgradedObject when it spawns that object.
        /// </summary>
        public string UpgradedObjectGuid { get; set; }

        /// <summary>
        /// Guid of the object whose upgrade is still running; the builder sets UpgradingObject when
        /// it spawns that object.
        /// </summary>
        public string UpgradingObjectGuid { get; set; }

        public ObjectUpgradInfo UpgradedObject { get; set; }

        public ObjectUpgradInfo UpgradingObject { get; set; }

        public void SetCountValues(int fieldsCount, int objectsCount)
        {
            FieldsCount = fieldsCount;
            ObjectsCount = objectsCount;
            BoardStateEventAggregator.Instance.RaiseFieldsCountChanged();
            BoardStateEventAggregator.Instance.RaiseObjectsCountChanged();
        }

        public void AddField()
        {
            FieldsCount++;
            BoardStateEventAggregator.Instance.RaiseFieldsCountChanged();
        }

        public void RemoveField()
        {
            if (FieldsCount > 0)
            {
                FieldsCount--;
            }
            BoardStateEventAggregator.Instance.RaiseFieldsCountChanged();
        }

        public void AddObject(int count)
        {
            ObjectsCount += count;
            BoardStateEventAggregator.Instance.RaiseObjectsCountChanged();
        }

        public void RemoveObject()
        {
            if (ObjectsCount > 0)
            {
                ObjectsCount--;
            }
            BoardStateEventAggregator.Instance.RaiseObjectsCountChanged();
        }

        public void ClearUpgradeObjects()
        {
            UpgradedObjectGuid = null;
            UpgradingObjectGuid = null;
            UpgradedObject = null;
            UpgradingObject = null;
        }
    }
}
