/*
 * Board operation modes across editing, play, previews, replay and ghost mode, with None first.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public enum BoardOperationMode
    {
        None,
        Edit,
        EditApproval,
        EditPreview,
        Play,
        PlayPreview,
        RevengePreview,
        Replay,
        GhostMode,
    }
}
