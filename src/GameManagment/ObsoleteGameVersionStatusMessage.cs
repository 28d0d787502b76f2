namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The server's status message for an obsolete game version (reason 40322), in JSON.
    /// </summary>
    public class ObsoleteGameVersionStatusMessage
    {
        [FullSerializer.fsProperty("upgradeAppId")]
        public string UpgradeAppId { get; set; }
    }
}
