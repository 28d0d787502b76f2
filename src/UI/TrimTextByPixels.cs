/*
 * Sets a Text to a name. If the rendered width exceeds maxWidth, it rebuilds the text one
 * character at a time and, at the first overflow, replaces the last character with "...".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public static class TrimTextByPixels
    {
        public static void SetText(Text textUi, string name, int maxWidth)
        {
            textUi.text = name;
            if (textUi.preferredWidth > maxWidth)
            {
                textUi.text = string.Empty;
                foreach (var ch in name)
                {
                    textUi.text += ch;
                    // The 30-pixel margin leaves room for the ellipsis: with maxWidth 374, the cut
                    // happens once the prefix passes 344 pixels.
                    if (textUi.preferredWidth > maxWidth - 30)
                    {
                        textUi.text = textUi.text.Substring(0, textUi.text.Length - 1) + "...";
                        break;
                    }
                }
            }
        }
    }
}
