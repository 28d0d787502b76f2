/*
 * A scene singleton that plays UI and game sound effects through one AudioSource. It also keeps
 * audio mixer groups muted or unmuted to match the player's music and sound options. Awake
 * registers the instance and takes the AudioSource. Start subscribes to option change events and
 * applies the current options, and OnDestroy unsubscribes. Each public Play method forwards one
 * inspector-assigned clip to a shared helper. That helper skips missing clips and checks the sound
 * option at the moment of the call. Mixer volume switches between 0 dB and -80 dB through exposed
 * mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;
using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts
{
    public class SoundController : MonoBehaviour
    {
        /// <summary>
        /// Holds whichever instance ran Awake most recently. Instance returns null until some
        /// SoundController has awoken.
        /// </summary>
        private static SoundController _instance;

        /// <summary>
        /// Clips are assigned in the inspector. Any clip left empty makes its matching Play method
        /// do nothing, because Play returns early on null.
        /// </summary>
        public AudioClip buttonPressAudioClip;
        public AudioClip buttonReleaseAudioClip;

        public AudioClip swithToggleAudioClip;
        
        public AudioClip windowOpenAudioClip;
        public AudioClip windowOpenAddonAudioClip;
        public AudioClip windowCloseAudioClip;
        
        public AudioClip generalSelectAudioClip;
        public AudioClip generalTabSelectAudioClip;

        public AudioClip pressAudioClip;
        public AudioClip releaseAudioClip;
        public AudioClip objectMovedAudioClip;

        public AudioClip objectBoughtAudioClip;
        public AudioClip objectSoldAudioClip;
        public AudioClip objectPlacedAudioClip;

        public AudioClip wallErase1AudioClip;
        public AudioClip wallErase2AudioClip;
        public AudioClip wallPlace1AudioClip;
        public AudioClip wallPlace2AudioClip;

        public AudioClip levelOneStarAudioClip;
        public AudioClip levelTwoStarsAudioClip;
        public AudioClip levelThreeStarsAudioClip;

        public AudioClip levelUnlockedAudioClip;
        public AudioClip levelScreenOpenAudioClip;
        public AudioClip levelStartAudioClip;

        public AudioClip newExperienceLevelAudioClip;

        public AudioClip doorsShowAudioClip;
        public AudioClip doorOpenMoneyAudioClip;
        public AudioClip doorOpenPrincessAudioClip;

        public AudioClip oneStarSummaryAudioClip;
        public AudioClip twoStarsSummaryAudioClip;
        public AudioClip threeStarsSummaryAudioClip;

        public AudioClip pointsDoneAudioClip;
        public AudioClip moneyDoneAudioClip;
        public AudioClip experienceDoneAudioClip;

        public AudioClip castleEmptyVaultAudioClip;
        public AudioClip castlePrincessSnoreAudioClip;
        public AudioClip castleUpgradeGeneric5SecondsLeftAudioClip;
        public AudioClip castleUpgradeMazeCompleteAudioClip;
        public AudioClip castleUpgradePrincessCompleteAudioClip;
        public AudioClip castleUpgradePrincessCompleteKissAudioClip;
        public AudioClip castleUpgradePrincessStartAudioClip;
        public AudioClip castleUpgradeStartAudioClip;
        public AudioClip castleWardrobeBuyItemAudioClip;
        public AudioClip castleWardrobeChangeItemAudioClip;

        public AudioClip worldEntranceCastleAudioClip;
        public AudioClip worldEntranceEditorAudioClip;
        public AudioClip worldEntrancePlayerChallangeAudioClip;

        /// <summary>
        /// Every group listed here must be assigned. SetMixerVolume reads audioMixer from the
        /// group, so a null group throws a NullReferenceException. Groups that share one mixer also
        /// share that mixer's exposed parameter.
        /// </summary>
        public AudioMixerGroup musicEditorMixer;
        public AudioMixerGroup musicGameplayMixer;
        public AudioMixerGroup musicLevelMapMixer;
        public AudioMixerGroup soundLevelMapMixer;
        public AudioMixerGroup soundGameplayMixer;
        public AudioMixerGroup musicCastleMixer;

        /// <summary>
        /// Taken from this GameObject in Awake. Without an AudioSource component it stays null, and
        /// Play throws as soon as sound is enabled.
        /// </summary>
        private AudioSource _uiAudioSource;

        // Properties
        //
        public static SoundController Instance
        {
            get
            {
                return _instance;
            }
        }

        // Methods
        //
        public void Awake()
        {
            // Unity runs every Awake in a loaded scene before any Start. Other objects can
            // therefore reach Instance from their own Start.
            _uiAudioSource = GetComponent<AudioSource>();
            _instance = this;
        }

        public void Start()
        {
            // After subscribing, the current option values are applied once. This makes the mixers
            // match the options even if no change event ever fires.
            GameManager.Instance.Options.OnIsMusicChanged += GameManager_Options_OnIsMusicChanged;
            GameManager.Instance.Options.OnIsSoundChanged += GameManager_Options_OnIsSoundChanged;
            SetSoundMixersVolume(GameManager.Instance.Options.IsSound);
            SetMusicMixersVolume(GameManager.Instance.Options.IsMusic);
        }

        public void OnDestroy()
        {
            // Removing the handlers stops the options object from keeping a reference to this
            // controller and calling into it after it is destroyed.
            GameManager.Instance.Options.OnIsMusicChanged -= GameManager_Options_OnIsMusicChanged;
            GameManager.Instance.Options.OnIsSoundChanged -= GameManager_Options_OnIsSoundChanged;
        }

        #region Play

        // UI BUTTONS
        public void PlayButtonPress()
        {
            Play(buttonPressAudioClip);
        }

        public void PlayButtonRelease()
        {
            Play(buttonReleaseAudioClip);
        }

        // UI SWITCH
        public void PlaySwitchToggle()
        {
            Play(swithToggleAudioClip);
        }

        // UI WINDOWS
        public void PlayWindowOpen()
        {
            Play(windowOpenAudioClip);
        }

        public void PlayWindowAddonOpen()
        {
            Play(windowOpenAddonAudioClip);
        }

        public void PlayWindowClose()
        {
            Play(windowCloseAudioClip);
        }

        public void PlayGeneralSelect()
        {
            Play(generalSelectAudioClip);
        }

        public void PlayGeneralTabSelect()
        {
            Play(generalTabSelectAudioClip);
        }

        // FACILITY
        public void PlayPress()
        {
            Play(pressAudioClip);
        }

        public void PlayRelease()
        {
            Play(releaseAudioClip);
        }

        public void PlayObjectMoved()
        {
            Play(objectMovedAudioClip);
        }

        public void PlayObjectBought()
        {
            Play(objectBoughtAudioClip);
        }

        public void PlayObjectSold()
        {
            Play(objectSoldAudioClip);
        }

        public void PlayObjectPlaced()
        {
            Play(objectPlacedAudioClip);
        }

        public void PlayWallPlace()
        {
            // Range(0, 2) returns 0 or 1 with equal chance. Each wall placement therefore picks
            // one of the two clips at random.
            int clipNum = UnityEngine.Random.Range(0, 2);
            if (clipNum == 0)
            {
                Play(wallPlace1AudioClip);
            }
            else
            {
                Play(wallPlace2AudioClip);
            }
        }

        public void PlayWallErase()
        {
            // Uses the same coin flip as PlayWallPlace to choose one of the two erase clips.
            int clipNum = UnityEngine.Random.Range(0, 2);
            if (clipNum == 0)
            {
                Play(wallErase1AudioClip);
            }
            else
            {
                Play(wallErase2AudioClip);
            }
        }

        // LEVEL MAP
        public void PlayLevelOneStar()
        {
            Play(levelOneStarAudioClip);
        }

        public void PlayLevelTwoStars()
        {
            Play(levelTwoStarsAudioClip);
        }

        public void PlayLevelThreeStars()
        {
            Play(levelThreeStarsAudioClip);
        }

        public void PlayLevelUnlocked()
        {
            Play(levelUnlockedAudioClip);
        }

        public void PlayLevelScreenOpen()
        {
            Play(levelScreenOpenAudioClip);
        }

        public void PlayLevelStart()
        {
            Play(levelStartAudioClip);
        }

        // SUMMARY
        public void PlayNewExperienceLevel()
		{
			Play(newExperienceLevelAudioClip);
		}

        public void PlayDoorOpenMoney()
        {
            Play(doorOpenMoneyAudioClip);
        }

        public void PlayDoorOpenPrincess()
        {
            Play(doorOpenPrincessAudioClip);
        }
        
        public void PlayDoorsShow()
        {
            Play(doorsShowAudioClip);
        }

        public void PlayOneStarSummary()
        {
            Play(oneStarSummaryAudioClip);
        }

        public void PlayTwoStarsSummary()
        {
            Play(twoStarsSummaryAudioClip);
        }

        public void PlayThreeStarsSummary()
        {
            Play(threeStarsSummaryAudioClip);
        }
        public void PlayMoneyDoneSummary()
        {
            Play(moneyDoneAudioClip);
        }

        public void PlayExperienceDoneSummary()
        {
            Play(experienceDoneAudioClip);
        }        
        public void PlayPointsDoneSummary()
        {
            Play(pointsDoneAudioClip);
        }
        
        // CASTLE
        public void PlayCastleEmptyVault()
        {
            Play(castleEmptyVaultAudioClip);
        }

        public void PlayCastlePrincessSnore()
        {
            Play(castlePrincessSnoreAudioClip);
        }

        public void PlayCastleUpgradeGeneric5SecondsLeft()
        {
            Play(castleUpgradeGeneric5SecondsLeftAudioClip);
        }

        public void PlayCastleUpgradeMazeComplete()
        {
            Play(castleUpgradeMazeCompleteAudioClip);
        }

        public void PlayCastleWakeUpPrincessComplete()
        {
            Play(castleUpgradePrincessCompleteAudioClip);
        }

        public void PlayCastleWakeUpPrincessCompleteKiss()
        {
            Play(castleUpgradePrincessCompleteKissAudioClip);
        }

        public void PlayCastleWakeUpPrincessStart()
        {
            Play(castleUpgradePrincessStartAudioClip);
        }

        public void PlayCastleUpgradeStart()
        {
            Play(castleUpgradeStartAudioClip);
        }

        public void PlayCastleWardrobeBuyItem()
        {
            Play(castleWardrobeBuyItemAudioClip);
        }

        public void PlayCastleWardrobeChangeItem()
        {
            Play(castleWardrobeChangeItemAudioClip);
        }

        // WORLD SCREEN
        public void PlayWorldEntranceCastle()
        {
            Play(worldEntranceCastleAudioClip);
        }

        public void PlayWorldEntranceEditor()
        {
            Play(worldEntranceEditorAudioClip);
        }

        public void PlayWorldEntrancePlayerChallange()
        {
            Play(worldEntrancePlayerChallangeAudioClip);
        }

        #endregion

        // Helpers
        //
        private void Play(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            // Only the sound option is checked, at the time of each call, and the music option has
            // no effect on these effects. PlayOneShot lets overlapping effects play together
            // instead of cutting each other off.
            if (GameManager.Instance.Options.IsSound)
            {
                _uiAudioSource.PlayOneShot(clip);
            }
        }

        private void GameManager_Options_OnIsSoundChanged(object sender, EventArgs<bool> e)
        {
            // e.Data carries the new value of the sound option, where true means sound is on.
            SetSoundMixersVolume(e.Data);
        }

        private void GameManager_Options_OnIsMusicChanged(object sender, EventArgs<bool> e)
        {
            SetMusicMixersVolume(e.Data);
        }

        // The gameplay music and sounds are set by scene loading. In order to keep sounds off during battle after leave level, but before next one is loaded.
        public void MuteGameplayMixer()
        {
            // Both gameplay groups are muted no matter what the options say. The two unmute
            // methods below restore each group only if its option is still enabled.
            SetMixerVolume(false, musicGameplayMixer);
            SetMixerVolume(false, soundGameplayMixer);
        }

        public void UnmuteMusicGameplayMixer()
        {
            // Unmuting only when music is enabled keeps this call from overriding a player who
            // turned music off.
            if (GameManager.Instance.Options.IsMusic)
            {
                SetMixerVolume(true, musicGameplayMixer);
            }
        }

        public void UnmuteSoundGameplayMixer()
        {
            if (GameManager.Instance.Options.IsSound)
            {
                SetMixerVolume(true, soundGameplayMixer);
            }
        }

        /// <summary>
        /// Called from Start and on each sound option change. It also sets the level-map ambient
        /// group, which uses its own exposed parameter instead of the default one.
        /// </summary>
        private void SetSoundMixersVolume(bool isSound)
        {
            SetMixerVolume(isSound, soundGameplayMixer);
            SetMixerVolume(isSound, soundLevelMapMixer, "VolumeOfAmbient");
        }

        /// <summary>
        /// Applies the music option to the editor, gameplay, castle and level-map music groups. The
        /// level map is reached through the VolumeOfMusic parameter.
        /// </summary>
        private void SetMusicMixersVolume(bool isMusic)
        {
            SetMixerVolume(isMusic, musicEditorMixer);
            SetMixerVolume(isMusic, musicGameplayMixer);
            SetMixerVolume(isMusic, musicCastleMixer);
            SetMixerVolume(isMusic, musicLevelMapMixer, "VolumeOfMusic");
        }

        private void SetMixerVolume(bool isEnabled, AudioMixerGroup audioMixerGroup, string name = "Volume")
        {
            // A Unity mixer's attenuation reaches down to -80 dB, which counts as silence. 0 dB
            // leaves the group's level unchanged.
            float volume = 0.0f; // Normal
            if (!isEnabled)
            {
                volume = -80.0f; // Muted
            }
            // If the mixer has no exposed parameter with this name, SetFloat returns false and
            // nothing changes. The return value is not checked.
            audioMixerGroup.audioMixer.SetFloat(name, volume);
        }
    }
}
