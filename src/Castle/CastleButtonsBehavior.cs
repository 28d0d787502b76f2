/*
 * Handles the castle screen's buttons: going back to the board, opening the castle name UI and
 * sharing a screenshot. On start it shows the alternative image in premium mode and the share
 * image otherwise. Sharing runs as a coroutine that captures the screen and passes the PNG and a
 * localized description to the game manager's image sharing call.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts.Castle
{
    public class CastleButtonsBehavior : MonoBehaviour
    {
        public GameObject AlternativeImage;
        public GameObject ShareImage;
        private bool _shareImage;

        private void Start()
        {
            var premiumMode = GameManager.Instance.Version.PremiumMode;
            AlternativeImage.SetActive(premiumMode);
            ShareImage.SetActive(!premiumMode);
        }

        public void Back()
        {
            GameManager.Instance.Navigation.LoadLevelBoard(null);
        }

        public void Share()
        {
            // The flag stops a second capture from starting while one is in progress.
            if (!_shareImage)
            {
                StartCoroutine(ShareScreenshot());
            }
        }

        public void ChangeName()
        {
            UiManager.Instance.ShowCastleNameUi(null);
        }

        #region private methods

        private IEnumerator ShareScreenshot()
        {
            _shareImage = true;

            // Waits until the frame has been rendered, so ReadPixels copies the finished screen.
            yield return new WaitForEndOfFrame();
            var width = Screen.width;
            var height = Screen.height;
            var snap = new Texture2D(width, height, TextureFormat.RGB24, false);
            snap.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            snap.Apply();

            var screenshot = snap.EncodeToPNG();
            string url = string.Empty;
            url = GameManager.Instance.Config.GooglePlayAppUrl;
            // The localized template's {0} placeholder receives the configured app URL.
            string description = string.Format(GameManager.Instance.Localization.Get("FB.ShareCastle"), url);

            GameManager.Instance.Fb.ShareImage(screenshot, description);

            _shareImage = false;
        }

        #endregion
    }
}
