/*
 * Shows the portrait for a narrator character type: the sorcerer for NeutralSorcerer, or the
 * princess with one of three mood middles for the princess types. Each object is set explicitly,
 * so any other type hides them all.
 */
using UE = UnityEngine;

namespace Passage.Assets.Scripts.UI.Narration
{
	public class NarratorCharacterBehavior : UE.MonoBehaviour
	{
		public UE.GameObject Sorcerer;
		public UE.GameObject Princess;

		public UE.GameObject PrincessNeutralMiddle;
		public UE.GameObject PrincessHappyMiddle;
		public UE.GameObject PrincessSadMiddle;

		public void SetCharacterType(NarratorCharacterType characterType)
		{
			Sorcerer.SetActive(characterType == NarratorCharacterType.NeutralSorcerer);
			Princess.SetActive(characterType == NarratorCharacterType.NeutralPrincess ||
				characterType == NarratorCharacterType.HappyPrincess ||
				characterType == NarratorCharacterType.SadPrincess);

			PrincessNeutralMiddle.SetActive(characterType == NarratorCharacterType.NeutralPrincess);
			PrincessHappyMiddle.SetActive(characterType == NarratorCharacterType.HappyPrincess);
			PrincessSadMiddle.SetActive(characterType == NarratorCharacterType.SadPrincess);
		}
	}
}
