/*
 * Groups session, profile, name, last-login and experience-level values as plain settable
 * properties with no behavior.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class ServerInfo
    {
        public ServerInfo() { }

        public string SessionId { get; set; }

        public string ProfileId { get; set; }

        public string PlayerName { get; set; }

        public long LastLogin { get; set; }

        public int ExperienceLevel { get; set; }
    }
}
