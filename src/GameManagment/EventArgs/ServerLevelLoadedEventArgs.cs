/*
 * Event data for a level loaded from the server: its id and its content as an XML string.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;
namespace Passage.Assets.Scripts.GameManagment
{
    public class ServerLevelLoadedEventArgs : System.EventArgs
    {
        public ServerLevelLoadedEventArgs(string levelId, string xmlData)
        {
            LevelId = levelId;
            XmlData = xmlData;
        }

        public string LevelId { get; private set; }
        public string XmlData { get; private set; }
    }
}
