/*
 * Fills the hall with princess figures when the scene starts. The count is the player's princess
 * points from the princess manager, capped at MaxPrincess. Each figure is a copy of
 * PrincessPrefab, parented under this object and then initialized through its PrincessBehaviour.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using System.Linq;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;

namespace Passage.Assets.Scripts.Castle
{
    public class PrincessHallBehaviour : MonoBehaviour
    {
        public GameObject PrincessPrefab;
        public int MaxPrincess = 20;

        public void Start()
        {
            InstatiatePrincesses();
        }

        private void InstatiatePrincesses()
        {
            var typesCount = GetPrincessesCount();
            for (var i = 0; i < typesCount; i++)
            {
                InstatiatePrincess();
            }
        }

        private int GetPrincessesCount()
        {
            // Worked example: 35 points with the default cap of 20 spawns 20 figures. Zero or
            // negative points spawn none, because the loop in InstatiatePrincesses never runs.
            return Math.Min(GameManager.Instance.Princess.GetPrincessPoints(), MaxPrincess);
        }

        private void InstatiatePrincess()
        {
            var go = Instantiate(PrincessPrefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // hall instead of preserving its world transform.
            go.transform.SetParent(transform, false);
            var pb = go.GetComponent<PrincessBehaviour>();
            pb.Initialize();
        }

    }
}
