/*
 * Drives the preloader screen while the GameManager authenticates and initializes. On Start it
 * reports analytics, subscribes to six GameManager lifecycle events, triggers initialization, and
 * sets device rendering options. Each event handler reports its own analytics event, unsubscribes
 * itself so it runs at most once, and moves the loader bar to a fixed fraction with a status
 * label. When initialization finishes, it may play the trailer and then asks navigation to load
 * the scene that follows the preloader.
 */
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Logging;
using Passage.Assets.Scripts.Navigation;
using System;
using UnityEngine;

public class PreloaderBehaviour : MonoBehaviour
{
	public GameObject mazeBanditPanel;
	public LoaderBehavior loader;

	private void Awake()
	{
		PreloadingTraceLogger.Initialize();
		PreloadingTraceLogger.Log("PreloaderBehaviour.Awake");
	}

	private void Start()
	{
		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : START");

		// Analytics
		//
		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : before GameManager.Instance.Analytics.PreloaderOpenedEvent()");
		GameManager.Instance.Analytics.PreloaderOpenedEvent();
		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : after GameManager.Instance.Analytics.PreloaderOpenedEvent()");

		// GameManager subscriptions.
		//
		GameManager.Instance.OnAuthenticating += OnGameManagerAuthenticating;
		GameManager.Instance.OnAuthenticated += OnGameManagerAuthenticated;
		GameManager.Instance.OnServerInitializing += OnGameManagerServerInitializing;
		GameManager.Instance.OnServerInitialized += OnGameManagerServerInitialized;
		GameManager.Instance.OnInitializing += OnGameManagerInitializing;
		GameManager.Instance.OnInitialized += OnGameManagerInitialized;
		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : GameManager.Instance events subscribed");

		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : before GameManagerInitializerBehavior.Current.Initialize()");
		// Subscriptions are made before this call. Any lifecycle event raised synchronously during
		// Initialize therefore still reaches the handlers instead of being missed.
		GameManagerInitializerBehavior.Current.Initialize();
		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : after GameManagerInitializerBehavior.Current.Initialize()");

		// Phone rendering and other settings.
		//
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	    // Unity ignores targetFrameRate while vSyncCount is non-zero. Setting vSyncCount to 0 on
	    // the next line is what lets the 30 frames per second cap apply.
	    Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;

		PreloadingTraceLogger.Log("PreloaderBehaviour.Start : END");
	}

	private void OnGameManagerAuthenticating(object sender, EventArgs args)
	{
        GameManager.Instance.Analytics.PreloaderServerAuthenticatingEvent();

		// The handler removes itself as its first step after analytics. If the event fires again,
		// the progress bar is not reset and the analytics event is not reported twice.
		GameManager.Instance.OnAuthenticating -= OnGameManagerAuthenticating;
		SetProgress(0.25f, "Authenticating");
	}

	private void OnGameManagerAuthenticated(object sender, EventArgs args)
	{
        GameManager.Instance.Analytics.PreloaderServerAuthenticatedEvent();

		GameManager.Instance.OnAuthenticated -= OnGameManagerAuthenticated;
		SetProgress(0.5f, "Authenticated");
	}

	private void OnGameManagerInitializing(object sender, EventArgs args)
	{
		GameManager.Instance.Analytics.PreloaderInitializingEvent();

		GameManager.Instance.OnInitializing -= OnGameManagerInitializing;
		// The bar is set to a value, not advanced. The fractions are 0.1, 0.25, 0.5, 0.6, 0.8 and
		// 0.9, so an event arriving out of that order moves the bar backward.
		SetProgress(0.1f, "Starting");
	}

	private void OnGameManagerInitialized(object sender, EventArgs args)
	{
		GameManager.Instance.Analytics.PreloaderInitializedEvent();

		GameManager.Instance.OnInitialized -= OnGameManagerInitialized;
		SetProgress(0.9f, "Loading");

		GameManager.Instance.Analytics.PreloaderTrailerStartEvent();
		// The trailer plays only when the main story context asks for the intro and the config
		// also enables it. Either flag being false skips straight to the end event and the scene
		// load.
		if (MainStoryProvider.PersistentContext.Output.PlayIntro && GameManager.Instance.Config.ShowTrailer)
		{
			PlayVideo();
		}
		// This runs right after PlayVideo returns, or right after the start event when the video
		// is skipped. The scene load follows it in both cases.
		GameManager.Instance.Analytics.PreloaderTrailerEndEvent();

		LoadSceneAfterPreloaderScene();
	}

	private void OnGameManagerServerInitializing(object sender, EventArgs args)
	{
        GameManager.Instance.Analytics.PreloaderServerInitializingEvent();

		GameManager.Instance.OnServerInitializing -= OnGameManagerServerInitializing;
		SetProgress(0.6f, "Initializing");
	}

	private void OnGameManagerServerInitialized(object sender, EventArgs args)
	{
        GameManager.Instance.Analytics.PreloaderServerInitializedEvent();

		GameManager.Instance.OnServerInitialized -= OnGameManagerServerInitialized;
		SetProgress(0.8f, "Initialized");
	}

	private void SetProgress(float progress, string text)
	{
		loader.SetProgress(progress, text);
	}

	private void LoadSceneAfterPreloaderScene()
	{
		GameManager.Instance.Navigation.LoadSceneAfterPreloaderScene();
	}

	private void PlayVideo()
	{
		PlayVideoOnMobileCoroutine("trailer.mp4");
	}

	private void PlayVideoOnMobileCoroutine(string videoPath)
	{
		// Plays the named movie full screen on a black background. CancelOnInput lets the player
		// skip it with a touch.
		Handheld.PlayFullScreenMovie(videoPath, new Color(0, 0, 0), FullScreenMovieControlMode.CancelOnInput);
	}
}
