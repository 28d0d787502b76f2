/*
 * A key tied to one portal type. The type, set by InitializeAfterInstantiate, picks the label
 * sprite shown on the key in Start and the name the key reports. When a player's collider enters
 * its trigger while board objects are active, it starts the "Collect" animation, disables its own
 * collider and plays the portal key collect sound. Grouping properties that mark it as collectable
 * are built in Awake.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.ResourcesLoading;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class PortalKeyBoardObjectBehavior : BoardObjectBehavior<PortalKeyBoardObjectDescriptor>,
                                                IGroupingPropertiesOwner
    {
        private const string SpriteFormat = "key-label-{0}";

        private Animator _animator;
        private KeyBoardObjectAudioBehavior _keyBoardObjectAudioBehavior;

        public SpriteRenderer MainSpriteRenderer;
        public SpriteRenderer KeyTagSpriteRenderer;

        public PortalBoardObjectType PortalType
        {
            get;
            set;
        }

        protected override void Awake()
        {
            base.Awake();

            InitializeGroupingProperties();
        }

        protected override void Start()
        {
            base.Start();

            _animator = GetComponent<Animator>();
            _keyBoardObjectAudioBehavior = GetComponent<KeyBoardObjectAudioBehavior>();

            // Needs PortalType set before Start, because the label sprite name is built from it.
            this.KeyTagSpriteRenderer.sprite = GetSprite();
        }

        protected void OnTriggerEnter2D(Collider2D collider)
        {
            // Does nothing while BoardOperationInfo reports the Inactive mode; colliders without
            // PlayerBoardObjectBehavior are ignored.
            if (BoardOperationInfo.Instance.BoardObjectsActivityMode == BoardObjectActivityMode.Inactive)
            {
                return;
            }

            PlayerBoardObjectBehavior player = collider.gameObject.GetComponent<PlayerBoardObjectBehavior>();

            if (player != null)
            {
                _animator.SetTrigger("Collect");

                // Disabling the collider stops later contacts from triggering a second collection.
                GetComponent<Collider2D>().enabled = false;

                _keyBoardObjectAudioBehavior.CollectPortalKey();
            }
        }

        private Sprite GetSprite()
        {
            IDictionary<string, Sprite> sprites = SpritesSource.GetAll("Sprites/PassageBoard");

            return sprites[GetSpriteName()];
        }

        private string GetSpriteName()
        {
            // Lower-cases the enum name, so Black gives "key-label-black".
            return string.Format(SpriteFormat, this.PortalType.ToString().ToLower());
        }

        public override string Name
        {
            get
            {
                // Returns the same names as the matching portal, such as "black_portal" for Black;
                // any other value throws InvalidOperationException.
                switch (this.PortalType)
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
            get { return BoardObjectTypeId.PortalKey; }
        }

        protected override SpriteRenderer FindMainSpriteRenderer()
        {
            // The main renderer is the key body, not the tag renderer that shows the label sprite.
            return this.MainSpriteRenderer;
        }

        public override void InitializeAfterInstantiate(PortalKeyBoardObjectDescriptor initializationData)
        {
            base.InitializeAfterInstantiate(initializationData);

            // PortalType is taken from the descriptor after the base initialization has run.
            this.PortalType = initializationData.PortalType;
        }

        private void InitializeGroupingProperties()
        {
            this.GroupingProperties = new GroupingProperties();

            this.GroupingProperties.Add<BoardObjectsGroupingProperties.CollectableGroupingProperty>(
                new BoardObjectsGroupingProperties.CollectableGroupingProperty());
        }
    }
}
