/*
 * Bridges named UI templates and the GameController. Menu notifications start, demo, restart or
 * advance the game, and the game pushes score, level, stars, lives and progress through this class
 * and plays named sounds. Start looks up all templates once and only then calls
 * GameController.Init, so the parameters exist before the first level writes to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIController : MonoBehaviour
{
    #region Fields

    private GameController mGame;

    private TemplateNotifier mNotifierGameplayStart;
	private TemplateNotifier mNotifierGameplayDemo;
    private TemplateNotifier mNotifierGameplayLevelNext;
    private TemplateNotifier mNotifierGameplayLevelRestart;

    private TemplateCommand mCommandScoresWinShow;
    private TemplateCommand mCommandScoresLooseShow;

    private TemplateParameter mParameterProgress;
    private TemplateParameter mParameterScore;
    private TemplateParameter mParameterLevel;
    private TemplateParameter mParameterStars;
    private TemplateParameter mParameterLives;
	
	/// <summary>
	/// Sound templates cached by name on first successful lookup.
	/// </summary>
	private Dictionary<string, TemplateSound> mSounds = new Dictionary<string, TemplateSound>();

    #endregion

    #region Methods

    #region Lifecycle

    void Start()
    {
        mGame = FindObjectOfType<GameController>();

        mNotifierGameplayStart = TemplateRoot.Instance.FindTemplate<TemplateNotifier> ("Gameplay.Start");
        mNotifierGameplayStart.OnNotify += GameStart;

		mNotifierGameplayDemo = TemplateRoot.Instance.FindTemplate<TemplateNotifier> ("Gameplay.Demo");
		mNotifierGameplayDemo.OnNotify += GameDemo;

        mNotifierGameplayLevelRestart = TemplateRoot.Instance.FindTemplate<TemplateNotifier>("Gameplay.LevelRestart");
        mNotifierGameplayLevelRestart.OnNotify += GameLevelRestart;

        mNotifierGameplayLevelNext = TemplateRoot.Instance.FindTemplate<TemplateNotifier>("Gameplay.LevelNext");
        mNotifierGameplayLevelNext.OnNotify += GameLevelNext;

        mCommandScoresWinShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>("Command.Menu.Scores.Win.Show");
        mCommandScoresLooseShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>("Command.Menu.Scores.Loose.Show");

        mParameterProgress = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Progress");
        mParameterScore = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Score");
        mParameterLevel = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Level");
        mParameterStars = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Stars");
        mParameterLives = TemplateRoot.Instance.FindTemplate<TemplateParameter>("Parameter.Gameplay.Lives");
		
        mGame.Init();
    }

    #endregion

	#region Notify Methods

	private void GameStart(IParameter parameter)
	{
        mGame.GameStart();
	}

	public void GameDemo(IParameter parameter)
	{
		mGame.DemoStart();
	}

    public void GameLevelNext(IParameter parameter)
    {
        mGame.LevelNextStart();
    }
    
    public void GameLevelRestart(IParameter parameter)
    {
        mGame.LevelRestart();
    }

	/// <summary>
	/// Shows the running total, which GameOver has already updated with this level's score.
	/// </summary>
	public void MenuScoresLooseShow()
	{
		SetScore(mGame.GetScoresTotal());
		SetLevel(mGame.GetLevel());
		SetStars(mGame.GetLevelStars());
		mCommandScoresLooseShow.Execute();
	}
	
	/// <summary>
	/// Shows only this level's adjusted score; the total is updated later, by SetLevelNext.
	/// </summary>
	public void MenuScoresWinShow()
	{
		SetScore(mGame.GetScoresReal());
		SetLevel(mGame.GetLevel());
		SetStars(mGame.GetLevelStars());
		mCommandScoresWinShow.Execute();
	}

    /// <summary>
    /// Unsubscribes so the notifiers hold no handlers to a destroyed controller.
    /// </summary>
    public void OnDestroy()
    {
        mNotifierGameplayStart.OnNotify -= GameStart;
		mNotifierGameplayDemo.OnNotify -= GameDemo;
        mNotifierGameplayLevelNext.OnNotify -= GameLevelNext;
        mNotifierGameplayLevelRestart.OnNotify -= GameLevelRestart;
    }

    #endregion

    #region UI Methods

	public void SetStars(float value)
	{
		mParameterStars.Value = value;
	}
	
	/// <summary>
	/// Sent as a fraction of three lives, so 2 lives give about 0.67.
	/// </summary>
	public void SetLives(int value)
	{
		mParameterLives.Value = value / 3.0f;
	}
	
	public void SetLevel(int value)
	{
		mParameterLevel.Value = value;
	}
	
	public void SetScore(int value)
	{
		mParameterScore.Value = value;
	}
	
	public void SetProgress(float value)
	{
		mParameterProgress.Value = value;
    }

	public void LevelStatsInit(int level)
	{
		SetScore(0);
		SetLevel(level);
		SetStars(0);
		SetProgress(0);
	}
	
	/// <summary>
	/// A name with no template is skipped silently and looked up again on the next call, since it
	/// is never cached.
	/// </summary>
	public void SoundPlay(string soundName)
	{
		if(!mSounds.ContainsKey(soundName))
		{
            TemplateSound soundTemplate = TemplateRoot.Instance.FindTemplate<TemplateSound>(soundName);
            if (soundTemplate == null)
                return;
			mSounds.Add(soundName, soundTemplate);
		}

		mSounds[soundName].Play();
	}

	#endregion
    #endregion
}
