/*
 * Builds the castle upgrade screen. At start it creates one property row per castle property type
 * under that type's parent object, fills each row with its current value, and shows either the
 * upgrades panel or the disabled panel for the property being upgraded. A row's upgrade request
 * switches to the disabled panel, and SetUpgradeEnd refreshes the values and switches back. The
 * displayed castle name follows successful name changes from the server, with the handler
 * subscribed in Start and removed in OnDestroy.
 */
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    public class CastlePropertiesBehavior : MonoBehaviour
    {
        public GameObject CastleProperties;
        public GameObject CastleDisabledPanel;
        public CastlePropertyUpgradingBehavior DisabledProperty;

        public Text CastleName;

        public GameObject VaultCapacity;
        public GameObject ValutRegenerationTime;
        public GameObject BoardSize;
        public GameObject BoardObjectCount;
        public GameObject Energy;
        public GameObject Doors;

        public CastlePropertyBehavior CastlePropertyBehaviorPrefab;

        private Dictionary<CastlePropertyType, CastlePropertyBehavior> _propertyBehaviors;

        private IServerManager ServerMgr { get { return GameManager.Instance.Server; } }
        private GameManager Game { get { return GameManager.Instance; } }

        void Start()
        {
            ServerMgr.OnSetCastleName += ServerMgr_OnSetCastleName;

            // Resets the shared board operation mode to None before the screen is built.
            BoardOperationInfo.Instance.BoardOperationMode = BoardOperationMode.None;
            CastleName.text = GameManager.Instance.Server.Data.PlayerName;
            // The dictionary must exist before InstantiateProperty runs, since each row is added
            // to it by type; adding the same type twice would throw.
            _propertyBehaviors = new Dictionary<CastlePropertyType, CastlePropertyBehavior>();
            InstantiateProperty(CastlePropertyType.VaultCapacity, VaultCapacity);
            InstantiateProperty(CastlePropertyType.VaultRegenerationTime, ValutRegenerationTime);
            InstantiateProperty(CastlePropertyType.BoardObjectCount, BoardObjectCount);
            InstantiateProperty(CastlePropertyType.BoardSize, BoardSize);
            InstantiateProperty(CastlePropertyType.Energy, Energy);
            InstantiateProperty(CastlePropertyType.Doors, Doors);

            // Runs after all rows exist, so each row gets its value.
            SetPropertiesContent();

            var upgradeInfo = Game.Castle.GetUpgradeCastlePropertyInfo();
            // A property in the upgrade info's key sends the screen straight to the disabled
            // panel, configured for that property.
            if (upgradeInfo.Key.HasValue)
            {
                SetUpgradingPanelActive();
                DisabledProperty.Configure(upgradeInfo.Key.Value);
            }
            else
            {
                SetUpgradesPanelActive();
            }
        }

        void OnDestroy()
        {
            ServerMgr.OnSetCastleName -= ServerMgr_OnSetCastleName;
        }

        private void ServerMgr_OnSetCastleName(object sender, ServerResponse<SetCastleNameResponse> e)
        {
            // Failed or empty responses leave the shown name unchanged.
            if (e.IsSuccess && e.Data != null)
            {
                CastleName.text = e.Data.CastleName;
            }
        }

        public void SetUpgradeEnd()
        {
            SetPropertiesContent();
            SetUpgradesPanelActive();
        }

        private void InstantiateProperty(CastlePropertyType propertyType, GameObject parent)
        {
            // Rows start at the origin and are reparented with worldPositionStays set to false, so
            // they take their layout from the parent.
            var property = (CastlePropertyBehavior)Instantiate(CastlePropertyBehaviorPrefab, Vector2.zero, Quaternion.identity);
            // Upgrade buttons are interactable only when the main story context's flag allows it.
            property.Configure(propertyType, MainStoryProvider.PersistentContext.Output.CastleExplanation.UpgradePanelInCastleEnabled);
            property.CastlePropertyUpgradeRequested += OnCastlePropertyUpgradeRequested;
            property.transform.SetParent(parent.transform, false);
            _propertyBehaviors.Add(propertyType, property);
        }

        private void OnCastlePropertyUpgradeRequested(object sender, EventArgs<CastlePropertyType> e)
        {
            SetUpgradingPanelActive();
            DisabledProperty.Configure(e.Data);
        }


        private void SetPropertiesContent()
        {
            var content = GameManager.Instance.Castle.CurrentCastlePropertyValue;

            foreach (var property in _propertyBehaviors)
            {
                // Each row gets the entry for its own property type from the current values.
                property.Value.SetValue(content[property.Key]);
            }
        }

        private void SetUpgradingPanelActive()
        {
            CastleProperties.SetActive(false);
            CastleDisabledPanel.SetActive(true);
        }

        private void SetUpgradesPanelActive()
        {
            CastleProperties.SetActive(true);
            CastleDisabledPanel.SetActive(false);
        }
    }
}
