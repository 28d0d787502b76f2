/*
 * Wraps the Facebook Unity SDK for initialization, login, logout, image sharing and app invites,
 * and reports outcomes through events raised by the event raiser. Login chains three asynchronous
 * steps. The login result stores the token and user id, a profile request then fills the name and
 * email, and a picture request fills the avatar link before OnLoggedIn is raised with IsLoggedIn.
 * ShareImage first asks for publish permission, then posts the bytes to the user's photos and
 * raises OnImageShared on success.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class FacebookManager:IFacebookManager
    { 
        private readonly IConfigManager _configManager;
        private readonly IEventRaiser _eventRaiser;
 
        private bool _isInitialized = false;
        public event EventHandler<System.EventArgs> OnInitialized;
        public event EventHandler<EventArgs<bool>> OnLoggedIn; 
        public event EventHandler<System.EventArgs> OnImageShared; 


        public FacebookManager(IConfigManager configManager,IEventRaiser eventRaiser)
        {
            _configManager = configManager;
            _eventRaiser = eventRaiser;
        }

        public bool IsLoggedIn { get; private set; }
        public string UserId { get; private set; }
        public string AccessToken { get; private set; }
        public string UserName { get; private set; }
        public string AvatarLink { get; private set; }
        public string Email { get; private set; }

        public void Initialize()
        {
            // The flag is set only in OnInitComplete, so a second call made before initialization
            // finishes calls FB.Init again. Calls after it finishes only raise OnInitialized
            // again.
            if(!_isInitialized)
            {
                FB.Init(OnInitComplete, OnHideUnity);
            }
            else
            {
                RaiseInitializedEvent();
            }
        }

        public void Login()
        { 
            var objects = new List<string>
            {
                "public_profile",
                "email",
                 "user_friends"
            };
            FB.LogInWithReadPermissions(objects , HandleLoginResult);
        }

        public void Logout()
        {
            FB.LogOut(); 
            // Clears only the local state, and no event is raised.
            IsLoggedIn = false;
            AccessToken = null;
            UserId = null;
            UserName = null;
            AvatarLink = null;
            Email = null;
        } 
        public void ShareImage(byte[] image,string title)
        {
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, (result) =>
            {
                HandlePublishLoginResult(result, image, title);
            });
        }

        public void Invite()
        {

            var link = string.Empty;                
            link = _configManager.GooglePlayAppUrl;
            // An empty configured URL makes the invite do nothing at all.
            if(!string.IsNullOrEmpty(link))
            {
                FB.Mobile.AppInvite(new Uri(link));
            } 
        }

        private void HandlePublishLoginResult(ILoginResult result, byte[] image, string title)
        { 
            // Posts only when there is no error, no cancellation and a non-empty raw result;
            // otherwise nothing is posted and no event is raised.
            if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled && !string.IsNullOrEmpty(result.RawResult))
            {
                var wwwForm = new WWWForm();
                wwwForm.AddBinaryData("image", image, "mazeBandit.png");
                wwwForm.AddField("name", title);
                FB.API("me/photos", HttpMethod.POST,ShareImageCallback, wwwForm);
            } 
        }

        private void ShareImageCallback(IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                _eventRaiser.RaiseEvent<System.EventArgs>(OnImageShared,new System.EventArgs());
            } 
        }

        private void OnInitComplete()
        {
            _isInitialized = true; 
            RaiseInitializedEvent();
        }

        private void RaiseInitializedEvent()
        {
            _eventRaiser.RaiseEvent<System.EventArgs>(OnInitialized,()=>new System.EventArgs());
        }

        private void OnHideUnity(bool isGameShown)
        {
        }

        private void HandleLoginResult(ILoginResult result)
        { 
            // Reset first, so a failed or cancelled attempt reports logged out.
            IsLoggedIn = false;
            if (result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled && !string.IsNullOrEmpty(result.RawResult))
            {
                IsLoggedIn = true;
                AccessToken = result.AccessToken.TokenString;
                UserId = result.AccessToken.UserId;
                FB.API("/me?fields=name,email", HttpMethod.GET,NameCallback);
            }
            else
            {
                // The failure path raises OnLoggedIn at once. The success path raises it only at
                // the end of the profile and picture requests.
                _eventRaiser.RaiseEvent<EventArgs<bool>>(OnLoggedIn,new EventArgs<bool>(false));
            }
        }

        private void NameCallback(IResult result)
        {
            Debug.Log(result.RawResult);
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                UserName = result.ResultDictionary["name"] as string;
                object email;
                // When the result has no email entry, Email is set to null.
                Email = result.ResultDictionary.TryGetValue("email", out email) ? email as string : null;
            } 
            // The picture request runs even when the name request failed, so the chain always ends
            // by raising OnLoggedIn.
            FB.API("/me/picture?redirect=false", HttpMethod.GET, ProfilePhotoCallback);
        }

        private void ProfilePhotoCallback(IGraphResult result)
        {
            Debug.Log(result.RawResult);
            if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
            {
                // With redirect=false, the Graph API returns JSON holding the picture URL under
                // data.url instead of redirecting to the image.
                var data = result.ResultDictionary["data"] as IDictionary<string,object>;
                AvatarLink = data["url"] as string;
            }
            // Raised whether or not the picture request succeeded; on this path IsLoggedIn is
            // already true.
            _eventRaiser.RaiseEvent<EventArgs<bool>>(OnLoggedIn,new EventArgs<bool>(IsLoggedIn));
        }

    }
} 
