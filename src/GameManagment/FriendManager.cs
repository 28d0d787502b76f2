/*
 * Keeps the player's friend list. The list arrives from successful game-initialization and
 * Facebook-attach server responses. It is persisted as a serialized FriendData array under one
 * storage key and cached in memory after the first read or save.
 */
namespace Passage.Assets.Scripts.GameManagment
{
	using System.Collections.Generic;
	using System.Linq;

	using Passage.Assets.Scripts.GameManagment.Server;

	public class FriendManager : IFriendManager
	{
		private const string FriendListKey = "FriendList";

		/// <summary>
		/// Null until GetFriends finds a stored list or a server response supplies a non-empty one.
		/// </summary>
		private List<FriendData> _friends;

		private readonly IServerManager _serverManager;
		private readonly IStorageManager _storageManager;
		private readonly ISerializer _serializer;

		public FriendManager(IServerManager serverManager, IStorageManager storageManager, ISerializer serializer)
		{
			this._serverManager = serverManager;
			// Subscribed here so friend lists from either server response are saved without any
			// caller asking for them.
			this._serverManager.OnInitializedGame += this.ServerManager_OnInitializedGame;
			this._serverManager.OnAttachedFacebookSuccess += this.ServerManager_OnAttachedFacebook;

			this._storageManager = storageManager;
			this._serializer = serializer;
		}

		public List<FriendData> GetFriends()
		{
			if (this._friends != null)
			{
				return this._friends;
			}

			string friendListSerialized = this._storageManager.GetStorageString(FriendListKey);
			if (!string.IsNullOrEmpty(friendListSerialized))
			{
				this._friends = this._serializer.Deserialize<FriendData[]>(friendListSerialized).ToList();
			}

			// Returns null when nothing is cached and storage holds no list; otherwise callers get
			// the cached list instance itself.
			return this._friends;
		}

		private void ServerManager_OnInitializedGame(object sender, ServerResponse<InitializeGameResponse> e)
		{
			if (e.IsSuccess)
			{
				this.SaveFriends(e.Data.Friends);
			}
		}

		private void ServerManager_OnAttachedFacebook(object sender, ServerResponse<AttachFacebookResponse> e)
		{
			if (e.IsSuccess)
			{
				this.SaveFriends(e.Data.Friends);
			}
		}

		private void SaveFriends(FriendData[] friends)
		{
			// A null or empty array is ignored, so the previously stored and cached list stays in
			// place.
			if (friends != null && friends.Length > 0)
			{
				string friendListSerialized = this._serializer.Serialize(friends);
				this._storageManager.SetStorageValue(FriendListKey, friendListSerialized);
				this._friends = friends.ToList();
			}
		}
	}
}
