/*
 * UpdateContent stores the item, shows or hides Content and fills the name and score. It then gets
 * the photo from GameManager.ProfileTextures when that holds the URL, and otherwise downloads it
 * in a coroutine that fills the cache on success. Each UI reference may be left unset and is then
 * skipped. A null item, or one without a picture URL, leaves Photo showing whatever it had before.
 */
using System.Collections;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.LevelBoard
{
    /// <summary>
    /// One place (1st, 2nd or 3rd) of a level's leaderboard: the friend's name, score and photo.
    /// A null item empties the place.
    /// </summary>
    public class LeaderboardPlaceUiBehaviour : MonoBehaviour
    {
        public Text NameText;
        public Text ScoreText;
        public Image Photo;
        public GameObject Content;

        public LevelLeaderboardItem Item { get; private set; }

        public void UpdateContent(LevelLeaderboardItem item)
        {
            Item = item;

            if (Content != null)
            {
                Content.SetActive(item != null);
            }

            if (NameText != null)
            {
                NameText.text = item != null ? item.Name : string.Empty;
            }

            if (ScoreText != null)
            {
                ScoreText.text = item != null ? item.Score.ToString() : string.Empty;
            }

            if (item != null && !string.IsNullOrEmpty(item.PictureUrl))
            {
                LoadProfileImage(item.PictureUrl);
            }
        }

        private void LoadProfileImage(string url)
        {
            Texture2D texture;
            // The photo cache is shared with the map nodes, so a photo is downloaded only once.
            if (GameManager.ProfileTextures.TryGetValue(url, out texture))
            {
                SetProfileImageTexture(texture);
            }
            else if (gameObject.activeInHierarchy)
            {
                StartCoroutine(RealLoadProfileImage(url));
            }
        }

        private void SetProfileImageTexture(Texture2D texture)
        {
            if (Photo == null) return;
            // Builds a new sprite over the whole texture with its pivot at the centre on every
            // call.
            Photo.sprite = Sprite.Create(texture,
                new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        private IEnumerator RealLoadProfileImage(string url)
        {
            WWW www = new WWW(url);

            // Resumes once the download has finished or failed.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                // A failed download is only logged and is not cached, so a later update tries the
                // URL again.
                Debug.Log(www.error);
            }
            else
            {
                Texture2D texture = www.texture;
                SetProfileImageTexture(texture);
                // Cached after it is shown, so later places and map nodes asking for the same URL
                // reuse it.
                GameManager.ProfileTextures[url] = texture;
            }
        }
    }
}
