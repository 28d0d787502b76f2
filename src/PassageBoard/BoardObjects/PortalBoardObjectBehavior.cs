/*
 * A portal door on the board, linked to a partner portal and optionally to a key. Its PortalType,
 * set by InitializeAfterInstantiate, chooses the door sprites, the name and the grouping data, so
 * it must be set before Start. The key link must also be set before Start, or the portal opens at
 * once. Other portals open when BoardStateEventAggregator raises PortalOpen with their type, and
 * opening one side also opens its partner.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.ResourcesLoading;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class PortalBoardObjectBehavior : BoardObjectBehavior<PortalBoardObjectDescriptor>
    {
        private const string DoorSpriteNameFormat = "{0}-portal-door{1}-{2}";
        private const string LeftDoorSideMark = "-left";
        private const string RightDoorSideMark = "-right";

        public SpriteRenderer BaseSpriteRenderer;
        public SpriteRenderer ClosedDoorSpriteRenderer;
        public SpriteRenderer OpenedLeftDoorSpriteRenderer;
        public SpriteRenderer OpenedRightDoorSpriteRenderer;

        private ProbeBehavior _probe;

        public ProbeBehavior Probe { get { return this._probe; } }

        public bool IsOpen
        {
            get;
            private set;
        }

        public PortalBoardObjectType PortalType
        {
            get;
            set;
        }

        public PortalBoardObjectBehavior ConnectedPortal
        {
            get;
            private set;
        }

        public PortalKeyBoardObjectBehavior ConnectedKey
        {
            get;
            private set;
        }

        private void SetSprites()
        {
            this.ClosedDoorSpriteRenderer.sprite = GetClosedDoorSprite();
            this.OpenedLeftDoorSpriteRenderer.sprite = GetOpenedDoorSprite(LeftDoorSideMark);
            this.OpenedRightDoorSpriteRenderer.sprite = GetOpenedDoorSprite(RightDoorSideMark);
        }

        private void SetSpritesVisibility()
        {
            // The closed and opened door sprites are never shown together; IsOpen alone decides
            // which ones are visible.
            ClosedDoorSpriteRenderer.enabled = !IsOpen;
            OpenedLeftDoorSpriteRenderer.enabled = IsOpen;
            OpenedRightDoorSpriteRenderer.enabled = IsOpen;
        }

        protected override void Start()
        {
            base.Start();

            this._probe = GetComponentInChildren<ProbeBehavior>();

            SetSprites();
            SetSpritesVisibility();

            // Opening here needs ConnectedPortal already assigned, because OpenPortal also opens
            // the partner.
            if (ConnectedKey == null)
            {
                OpenPortal();
            }

            InitializeGroupingProperties();

            // The subscription is removed again in OnDestroy, so the aggregator stops calling a
            // destroyed portal.
            BoardStateEventAggregator.Instance.PortalOpen += this.OnPortalOpen;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            BoardStateEventAggregator.Instance.PortalOpen -= this.OnPortalOpen;
        }

        private void OnPortalOpen(object sender, EventArgs<PortalBoardObjectType> e)
        {
            // Every portal of the matching type opens, and each one also opens its partner, which
            // may already be open.
            if (e.Data == this.PortalType)
            {
                OpenPortal();
            }
        }

        public void OpenPortal(bool openOtherSide = true)
        {
            IsOpen = true;
            SetSpritesVisibility();

            // The partner is told not to open its own other side, which stops the two portals from
            // calling each other endlessly. ConnectedPortal must be assigned whenever this path
            // runs.
            if (openOtherSide)
            {
                ConnectedPortal.OpenPortal(false);
            }
        }

        private Sprite GetClosedDoorSprite()
        {
            IDictionary<string, Sprite> sprites = SpritesSource.GetAll("Sprites/PassageBoard");

            return sprites[GetClosedDoorSpriteName()];
        }

        private Sprite GetOpenedDoorSprite(string sideMark)
        {
            IDictionary<string, Sprite> sprites = SpritesSource.GetAll("Sprites/PassageBoard");

            return sprites[GetOpenedDoorSpriteName(sideMark)];
        }

        private string GetClosedDoorSpriteName()
        {
            // For a Black portal this gives "closed-portal-door-black_portal"; the empty side mark
            // adds no extra dash.
            return string.Format(DoorSpriteNameFormat, "closed", string.Empty, this.Name);
        }

        private string GetOpenedDoorSpriteName(string sideMark)
        {
            // For a Black portal with the left mark this gives
            // "opened-portal-door-left-black_portal".
            return string.Format(DoorSpriteNameFormat, "opened", sideMark, this.Name);
        }

        public void SetPortalConnectedObject(PortalBoardObjectBehavior portalObjectBehavior)
        {
            // Each link may be set only once; a second call throws instead of relinking.
            if (ConnectedPortal != null)
            {
                throw new NotImplementedException("portal connected object already assigned");
            }

            ConnectedPortal = portalObjectBehavior;
        }

        public void SetPortalConnectedKeyObject(PortalKeyBoardObjectBehavior portalKeyObjectBehavior)
        {
            // Must be called before Start, to stop Start from opening the portal at once.
            if (ConnectedKey != null)
            {
                throw new NotImplementedException("portal key object already assigned");
            }

            ConnectedKey = portalKeyObjectBehavior;
        }

        public override string Name
        {
            get
            {
                // Any PortalType outside the five named values throws, which also makes the sprite
                // lookups that use Name throw.
                switch (PortalType)
                {
                    case PortalBoardObjectType.Black:
                        return "black_portal";
                    case PortalBoardObjectType.Pink:
                        return "pink_portal";
                    case PortalBoardObjectType.Green:
                        return "green_portal";
                    case PortalBoardObjectType.Blue:
                        return "blue_portal";
                    case PortalBoardObjectType.Violet:
                        return "violet_portal";
                    default:
                        throw new InvalidOperationException("Not recognized key type");
                }
            }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Portal; }
        }

        protected override SpriteRenderer FindMainSpriteRenderer()
        {
            // The base sprite, not a door sprite, counts as the main renderer.
            return this.BaseSpriteRenderer;
        }

        public override void InitializeAfterInstantiate(PortalBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);
            this.PortalType = initializationData.PortalType;
        }

        private void InitializeGroupingProperties()
        {
            this.GroupingProperties = new GroupingProperties();

            this.GroupingProperties.Add<BoardObjectsGroupingProperties.SolidGroupingProperty>(
                new BoardObjectsGroupingProperties.SolidGroupingProperty());

            this.GroupingProperties.Add<BoardObjectsGroupingProperties.DoorGroupingProperty>(
                new BoardObjectsGroupingProperties.DoorGroupingProperty(() => IsOpen)
                {
                    IsPortal = true,
                    PortalId = this.PortalType
                });
        }
    }
}
