/*
 * Runs menus, level flow, endless mode, audio and saved progress. GUI buttons pass their object
 * names to ButtonClicked, and level buttons pass "BLevel_N" to LevelClicked. Gameplay reports back
 * through Win (started by the end flag) and GameOver, after which Update waits for a tap or click
 * to advance or restart. Awake seeds the PlayerPrefs keys before Start reads them. Endless mode
 * hands building and checkpoints to the LevelCreator on the same object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class GameManager : MonoBehaviour
{
	public GameObject player;
	/// <summary>
	/// levels[N] is shown for button BLevel_N, and LoadNextLevel can go up to lastLevelAvailable
	/// (20), so indices 0..20 are used.
	/// </summary>
	public GameObject[] levels;
	public GameObject startPanel;
	public GameObject pausePanel;
	public GameObject anchorSettings;
	/// <summary>
	/// Toggled by each PauseButton press between showing the pause menu and showing the play
	/// controls.
	/// </summary>
	public bool ispaused = false;
	public GameObject pauseMenuPanel;
	public GameObject gameText;
	public GameObject levelSelectorPanel;
	public GameObject GameOverPanel;
	public GameObject youWinPanel;
	public bool haswin = false;
	public GameObject GUIPanel;
	public GameObject jumpPanel;
	/// <summary>
	/// While true, any tap or click in Update restarts through StartGame, which clears it so the
	/// restart happens once.
	/// </summary>
	public bool isGameOvered = false;
	public int deaths = 0;
	public int currentLevel = 0;
	public int scoreEndless = 0;
	public GameObject scoreLabelPanel;
	public UILabel scoreLabel;
	/// <summary>
	/// Highest playable level, mirrored in the "LastLevelUnlocked" key; keys are case-sensitive, so
	/// this differs from "lastLevelAvailable".
	/// </summary>
	public int lastLevelUnlocked = 0;
	public int lastLevelAvailable = 0;
	/// <summary>
	/// Inspector switch that wipes all PlayerPrefs at every Awake.
	/// </summary>
	public bool shouldDeleteGame = false;
	/// <summary>
	/// Three backdrops; ChangeBackGround keeps exactly one active for the numbers it handles.
	/// </summary>
	public GameObject[] backGrounds;
	public GameObject IntroSound;
	public GameObject deathSound;
	public GameObject InGameSound1;
	public GameObject winSound;
	/// <summary>
	/// Inspector switch that unlocks level 20 at every Awake.
	/// </summary>
	public bool shouldUnlockLevel = false;
	/// <summary>
	/// Ten labels and ten buttons form one page of the level selector; NextP and LastP rewrite
	/// their numbers and names in place.
	/// </summary>
	public UILabel[] levelLabels;
	public GameObject[] levelButtons;
	public bool isInEndless = false;
	private int k = 0;
	/// <summary>
	/// Page of the level selector: 0 for levels 1..10, 1 for 11..20.
	/// </summary>
	public int currentWorldSelected = 0;
	public ChartBoostBrain CBBrain = null;
	/// <summary>
	/// Leaderboard id passed to Social.ReportScore.
	/// </summary>
	public string currentBoard;
	public GameObject faceBrain;
	public GameObject anchorFace;
	public GameObject GamecenterIcon;
	public GameManager()
	{
	}

	public virtual void Awake()
	{
		GamecenterIcon.SetActive(false);
		if (shouldDeleteGame)
		{
			PlayerPrefs.DeleteAll();
		}
		// Set on every launch, so the number of levels cannot be changed through saved data.
		PlayerPrefs.SetInt("lastLevelAvailable", 20);
		// A missing key reads as 0, so only the first launch (or the first after DeleteAll)
		// unlocks level 1.
		if (PlayerPrefs.GetInt("FirstPlay") == 1)
		{
		}
		else 
		{
				PlayerPrefs.SetInt("FirstPlay", 1);
				PlayerPrefs.SetInt("LastLevelUnlocked", 1);
		}
		if (shouldUnlockLevel)
		{
				PlayerPrefs.SetInt("LastLevelUnlocked", 20);
		}
	}

	public virtual void Start()
	{
		lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
		lastLevelAvailable = PlayerPrefs.GetInt("lastLevelAvailable");
		deaths = PlayerPrefs.GetInt("deaths");
		DoLeaderboard();
	}

	public virtual void Update()
	{
		// touchCount is above 0 on every frame a finger is down, so the flag is cleared before the
		// handler can fire again.
		if (isGameOvered)
		{
			if (Input.touchCount > 0)
			{
				StartGame();
			}
			else 
			{
				if (Input.GetMouseButtonDown(0))
				{
					StartGame();
				}
        	}
		}
		if (haswin)
		{
			if (Input.touchCount > 0)
			{
				this.haswin = false;
				this.LoadNextLevel();
			}
			else 
			{
				if (Input.GetMouseButtonDown(0))
				{
						haswin = false;
						LoadNextLevel();
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator Win()
	{
		// The one-second wait happens before the win panel appears and before the tap check in
		// Update becomes live.
		yield return new UnityEngine.WaitForSeconds(1);
		haswin = true;
		youWinPanel.SetActive(true);
		SetGUI(false);
		PlayAudio("WinSound");
		// Example: winning level 3 with lastLevelUnlocked 3 saves 4, while replaying level 1
		// leaves it at 3.
		if (currentLevel + 1 > lastLevelUnlocked)
		{
				lastLevelUnlocked = currentLevel + 1;
				PlayerPrefs.SetInt("LastLevelUnlocked", lastLevelUnlocked);
		}
	}

	/// <summary>
	/// Plays the level after the current one; past lastLevelAvailable there is none, so it goes
	/// back to the menu.
	/// </summary>
	public virtual void LoadNextLevel()
	{
		youWinPanel.SetActive(false);
		levels[currentLevel].SetActive(false);
		if (currentLevel + 1 > lastLevelAvailable)
		{
				ButtonClicked("BackMenuButton");
		}
		else 
		{
				LevelClicked("BLevel_" + (currentLevel + 1));
		}
	}

	/// <summary>
	/// Called when the player's death animation ends; a tap then calls StartGame.
	/// </summary>
	public virtual void GameOver()
	{
		isGameOvered = true;
		GameOverPanel.SetActive(true);
		SetGUI(false);
		PlayAudio("Death");
		deaths++;
		PlayerPrefs.SetInt("deaths", deaths);
		// Every second death triggers an interstitial ad.
		CBBrain.CountAndCheck();
	}

	/// <summary>
	/// Restarts after a game over: traps restored, the player back at the start, or in endless
	/// mode at the last checkpoint.
	/// </summary>
	public virtual void StartGame()
	{
		isGameOvered = false;
		GameOverPanel.SetActive(false);
		RestoreTraps();
		((PlayerBehavour) player.GetComponent(typeof(PlayerBehavour))).Respawn(new Vector3(((LevelCreator) GetComponent(typeof(LevelCreator))).GetCheckPointPos(), 1, 0));
		SetGUI(true);
		PlayAudio("InGame1");
	}

	/// <summary>
	/// Dispatches on the clicked GameObject's name. The checks are independent ifs, so a name
	/// matching none of them does nothing.
	/// </summary>
	public virtual void ButtonClicked(string which)
	{
		if (which == "StartGameButton")
		{
				gameText.SetActive(false);
				levelSelectorPanel.SetActive(true);
				startPanel.SetActive(false);
		}
		if (which == "PauseButton")
		{
				if (!ispaused)
				{
						ispaused = true;
						pauseMenuPanel.SetActive(true);
						jumpPanel.SetActive(false);
						GUIPanel.SetActive(false);
				}
				else 
				{
						jumpPanel.SetActive(true);
						GUIPanel.SetActive(true);
						ispaused = false;
						pauseMenuPanel.SetActive(false);
				}
		}
		if (which == "BackMenuButton")
		{
				// The best score is saved before ResetScore clears scoreEndless.
				// It is saved first, before the start panel's endless label refreshes.
				CheckIfSaveScore();
				PlayAudio("Intro");
				levels[currentLevel].SetActive(false);
				levelSelectorPanel.SetActive(false);
				startPanel.SetActive(true);
				gameText.SetActive(true);
				GUIPanel.SetActive(false);
				jumpPanel.SetActive(false);
				player.SetActive(false);
				pausePanel.SetActive(false);
				pauseMenuPanel.SetActive(false);
				scoreLabelPanel.SetActive(false);
				ChangeBackGround(1);
				((LevelCreator) GetComponent(typeof(LevelCreator))).CleanEndless();
				ResetScore();
		}
		if (which == "NextP")
		{
				// Example: labels 1..10 give 10 + 10 = 20 <= 20, so they become 11..20 and the
				// buttons become BLevel_11..BLevel_20; from that page 30 > 20 stops further
				// paging.
				if (int.Parse(levelLabels[9].text) + 10 <= PlayerPrefs.GetInt("lastLevelAvailable"))
				{
						int i = 0;
						for (k = 0; k < 10; k++)
						{
								i = int.Parse(levelLabels[k].text);
								i += 10;
								levelLabels[k].text = ("" + i);
								levelButtons[k].name = ("BLevel_" + i);
						}
						levelSelectorPanel.SetActive(false);
						// Deactivating and reactivating the panel runs its OnDisable and OnEnable
						// handlers again after the relabel.
						levelSelectorPanel.SetActive(true);
						currentWorldSelected++;
						if (currentWorldSelected == 1)
						{
								ChangeBackGround(11);
						}
				}
		}
		if (which == "LastP")
		{
				// On the 1..10 page, 1 - 1 = 0 fails the check, so paging stops at the first page.
				if (int.Parse(levelLabels[0].text) - 1 > 0)
				{
						int i = 0;
						for (k = 0; k < 10; k++)
						{
								i = int.Parse(levelLabels[k].text);
								i -= 10;
								levelLabels[k].text = ("" + i);
								levelButtons[k].name = ("BLevel_" + i);
						}
						levelSelectorPanel.SetActive(false);
						levelSelectorPanel.SetActive(true);
						currentWorldSelected--;
						if (currentWorldSelected == 0)
						{
								ChangeBackGround(1);
						}
				}
		}
		if (which == "EndLessButton")
		{
				((PlayerBehavour) player.GetComponent(typeof(PlayerBehavour))).Respawn(new Vector3(0, 1, 0));
				scoreLabelPanel.SetActive(true);
				startPanel.SetActive(false);
				SetGUI(true);
				gameText.SetActive(false);
				((LevelCreator) GetComponent(typeof(LevelCreator))).StartToCreate();
				player.SetActive(true);
				pausePanel.SetActive(true);
				PlayAudio("InGame1");
		}
		if (which == "Facebook")
		{
				anchorFace.SetActive(true);
				gameText.SetActive(false);
				startPanel.SetActive(false);
		}
		else 
		{
				if (which == "Twitter")
				{
						Application.OpenURL("https://www.twitter.com/ExampleGameStudio");
				}
		}
		if (which == "FInvite")
		{
				faceBrain.BroadcastMessage("InviteFriends", faceBrain);
		}
		if (which == "FLogin")
		{
				faceBrain.BroadcastMessage("StartFacebook");
		}
		if (which == "FShare")
		{
				faceBrain.BroadcastMessage("PostScore");
		}
		if (which == "Settings")
		{
				gameText.SetActive(false);
				anchorSettings.SetActive(true);
				startPanel.SetActive(false);
		}
		if (which == "Delete")
		{
				PlayerPrefs.DeleteAll();
				Application.LoadLevel(Application.loadedLevel);
		}
		if (which == "BackFSettings")
		{
				gameText.SetActive(true);
				startPanel.SetActive(true);
				anchorSettings.SetActive(false);
		}
		if (which == "BackFace")
		{
				gameText.SetActive(true);
				startPanel.SetActive(true);
				anchorFace.SetActive(false);
		}
		if (which == "BackFWSel")
		{
				gameText.SetActive(true);
				startPanel.SetActive(true);
				levelSelectorPanel.SetActive(false);
		}
		if (which == "LeaderButton")
		{
				MonoBehaviour.print("showingleader");
				ShowLeaderBoard();
		}
	}

	public virtual void LevelClicked(string which)
	{
		// Example: "BLevel_7" splits into "BLevel" and "7", so levels[7] is shown and currentLevel
		// becomes 7.
		string[] parts = which.Split(new char[]
		{
			'_'
		});
		levels[int.Parse(parts[1])].SetActive(true);
		currentLevel = int.Parse(parts[1]);
		((PlayerBehavour) player.GetComponent(typeof(PlayerBehavour))).Respawn(new Vector3(0, 1, 0));
		ChangeBackGround(currentLevel);
		levelSelectorPanel.SetActive(false);
		SetGUI(true);
		player.SetActive(true);
		pausePanel.SetActive(true);
		PlayAudio("InGame1");
	}

	/// <summary>
	/// Maps a level or page number to a backdrop: 1..8 (and below) use backGrounds[0]; 9, 10 and 20
	/// use [1]; 11..19 use [2]; anything above 20 leaves the backdrops as they are.
	/// </summary>
	public virtual void ChangeBackGround(int which)
	{
		if (which < 9)
		{
			backGrounds[0].SetActive(true);
			backGrounds[1].SetActive(false);
			backGrounds[2].SetActive(false);
		}
		else 
		{
				if (which == 10 || which == 9 || which == 20)
				{
						backGrounds[1].SetActive(true);
						backGrounds[0].SetActive(false);
						backGrounds[2].SetActive(false);
						return ;
				}
				else 
				{
						if (which > 10 && which < 20)
						{
								backGrounds[2].SetActive(true);
								backGrounds[0].SetActive(false);
								backGrounds[1].SetActive(false);
						}
				}
		}
	}

	public virtual void SetGUI(bool how)
	{
			GUIPanel.SetActive(how);
			jumpPanel.SetActive(how);
	}

	/// <summary>
	/// Exactly one of the four sources plays and the rest stop; an unknown name changes nothing.
	/// </summary>
	public virtual void PlayAudio(string which)
	{
		if (which == "Intro")
		{
			IntroSound.audio.Play();
			deathSound.audio.Stop();
			InGameSound1.audio.Stop();
			winSound.audio.Stop();
			return ;
		}
		else 
		{
			if (which == "InGame1")
			{
				IntroSound.audio.Stop();
				deathSound.audio.Stop();
				InGameSound1.audio.Play();
				winSound.audio.Stop();
				return ;
			}
			else 
			{
				if (which == "Death")
				{
					IntroSound.audio.Stop();
					deathSound.audio.Play();
					InGameSound1.audio.Stop();
					winSound.audio.Stop();
					return ;
				}
				else 
				{
					if (which == "WinSound")
					{
						winSound.audio.Play();
						IntroSound.audio.Stop();
						deathSound.audio.Stop();
						InGameSound1.audio.Stop();
						return ;
					}
				}
			}
		}
	}

	public virtual void RestoreTraps()
	{
		// FindGameObjectsWithTag only returns active objects, so traps in hidden levels are not
		// restored; each trap found must carry a TrapScript.
		GameObject[] traps = GameObject.FindGameObjectsWithTag("Trap");
		int i = 0;
		while (i < traps.Length)
		{
				((TrapScript) traps[i].GetComponent(typeof(TrapScript))).RestoreTrap();
				i++;
		}
	}

	public virtual void ResetScore()
	{
		scoreEndless = 0;
		scoreLabel.text = (string.Empty + scoreEndless);
	}

	public virtual void AddScoreEndless()
	{
		scoreEndless++;
		scoreLabel.text = ("" + scoreEndless);
	}

	public virtual void CheckIfSaveScore()
	{
		// Only a strictly higher score is saved and reported; a missing key reads as 0, so the
		// first positive score is saved.
		if (scoreEndless > PlayerPrefs.GetInt("endlessScore"))
		{
			MonoBehaviour.print("saving..");
			PlayerPrefs.SetInt("endlessScore", scoreEndless);
			reportScoreToBoard();
		}
	}

	public virtual void DeleteGame()
	{
		PlayerPrefs.DeleteAll();
	}

	public virtual void ShowLeaderBoard()
	{
			Social.ShowLeaderboardUI();
	}

	public virtual void DoLeaderboard()
	{
			// Authentication is asynchronous, and its result arrives in ProcessAuthentication.
			Social.localUser.Authenticate(ProcessAuthentication);
	}

	public virtual void ProcessAuthentication(bool success)
	{
			if (success)
			{
					// The icon is hidden in Awake and shown only after a successful login.
					GamecenterIcon.SetActive(true);
			}
	}

	public virtual void reportScoreToBoard()
	{
			// Reports the stored best score, which equals scoreEndless when called straight after
			// CheckIfSaveScore saves it.
			Social.ReportScore(PlayerPrefs.GetInt("endlessScore"), currentBoard, ReportScore);
	}

	public virtual void ReportScore(bool success)
	{
			// Logs the board id whatever the success flag is.
			MonoBehaviour.print("Reporting to " + currentBoard);
	}
}
