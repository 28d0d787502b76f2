/*
 * Marker attribute with no members, placed on story items such as EditorOpened and Level7Unlocked.
 */
using System;
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public class MainStoryRemovedStepAttribute : Attribute
    {
    }
}
