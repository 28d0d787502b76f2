/*
 * Lets one caller at a time, identified by a guid, claim a pending action. The first
 * RequestDeclare holds the claim until a RequestExecute with the same guid clears it and runs the
 * action.
 */
using UnityEngine.Events;

namespace Passage.Assets.Scripts.PassageBoard
{
	public static class SingleActionRequestManager
	{
		private static string _activeRequestGuid;
		
		
		public static void Reset()
		{
			_activeRequestGuid = string.Empty;
		}
		
		public static void RequestDeclare(string guid)
		{
			// Null and empty both mean no claim is held.
			if (!string.IsNullOrEmpty(_activeRequestGuid)) {
				return;
			}
			
			_activeRequestGuid = guid;
		}
		
		public static void RequestExecute(string guid, UnityAction action)
		{
			if (_activeRequestGuid != guid) {
				return;
			}
			
			_activeRequestGuid = string.Empty;
			
			if (action != null) {
				action();
			}
		}
	}
}
