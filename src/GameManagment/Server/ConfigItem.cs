namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Configuration item.
    /// </summary>
    public class ConfigItem
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public ConfigItem()
        {        
        }

        /// <summary>
        /// Config name.
        /// </summary>
        [FullSerializer.fsProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Config value.
        /// </summary>
        [FullSerializer.fsProperty("value")]
        public string Value { get; set; }
    }
}
