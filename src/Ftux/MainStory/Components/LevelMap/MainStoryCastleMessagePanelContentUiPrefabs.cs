/*
 * Holds Inspector-assigned prefabs for the four defense-log message panel contents, so one
 * serializable field can carry all of them.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelMap
{
    [Serializable]
    public class MainStoryCastleMessagePanelContentUiPrefabs
    {
        public GameObject DefenseLogStars;
        public GameObject DefenseLogBandit;
        public GameObject DefenseLogMoney;
        public GameObject DefenseLogPrincess;
    }
}
