// What the game does, each part played through the example's scene and commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Captures everything the game writes to the console, because several tests check ad, social,
	/// leaderboard and URL messages as text. xUnit makes a new instance for each test, so each test
	/// reads only its own output.
	/// </summary>
	private readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Runs before every test. SetOut comes before Game.Start so that messages written during
	/// start-up, such as the opening ad, are captured. DeleteAll also comes first so Start reads
	/// cleared deaths, unlocks and scores.
	/// </summary>
	public GameTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Game.Start();
	}

	/// <summary>
	/// Runs the commands; gives back the status line of the last.
	/// </summary>
	private string Play(params string[] commands)
	{
		// With no commands the result stays the empty string.
		string status = "";
		foreach (string command in commands)
		{
			// Only the status of the last command is kept; earlier statuses are overwritten.
			status = Game.Run(command);
		}
		return status;
	}

	private static GameObject Find(string name)
	{
		return Game.Find(name);
	}

	private static Vector3 At(string name)
	{
		return Find(name).transform.position;
	}

	/// <summary>
	/// Holds RightButton and, as a player would, jumps over each trap and gap just ahead, until
	/// the game is over or the condition holds.
	/// </summary>
	private void RunRight(Func<bool> until)
	{
		// Looked up once; allowJumpButton is read again on every frame, so it tracks whether a
		// jump is possible right now.
		PlayerBehavour body = Game.player.GetComponent<PlayerBehavour>();
		// A press stays held across the later waits and clicks, so the player keeps walking right.
		Play("press RightButton");
		// The condition is checked before each frame, so nothing runs if it already holds. The
		// 5000-frame cap ends the loop even if the game never ends and the condition never becomes
		// true.
		for (int frame = 0; frame < 5000 && !Game.manager.isGameOvered && !until(); frame++)
		{
			float x = Game.player.transform.position.x;
			// && binds tighter than ||, so this matches either an active trap 0.46 to 1.05 units
			// ahead or an active gap trigger 0.7 to 1.58 units ahead. For example, with the player
			// at x 3.0, a trap at 3.5 is 0.5 ahead and counts.
			bool ahead = Engine.objects.Exists(found => found.activeInHierarchy
				&& (found.tag == "Trap" && found.transform.position.x - x >= 0.46f && found.transform.position.x - x <= 1.05f
				|| found.name == "ScoreTrigger(Clone)" && found.transform.position.x - x >= 0.7f && found.transform.position.x - x <= 1.58f));
			// Jumps only when a jump is allowed and something is ahead; otherwise a single frame
			// passes.
			Play(body.allowJumpButton && ahead ? "click JumpButton" : "wait 1");
		}
	}

	[Fact]
	public void StartGameButtonOpensTheLevelSelectorAndBackFWSelGoesBack()
	{
		// StartsWith checks only the panel list and ignores the player and score parts of the
		// status.
		Assert.StartsWith("panels: levelSelectorPanel GamecenterIcon |", Play("click StartGameButton"));
		Assert.StartsWith("panels: startPanel gameText GamecenterIcon |", Play("click BackFWSel"));
	}

	[Fact]
	public void LevelPagesTurnByTenWithinOneToTwentyAndRefusePastEitherEnd()
	{
		// The second NextP is refused at the last page, so the page stays at levels 11 to 20.
		Play("click StartGameButton", "click NextP", "click NextP");
		Assert.Equal("11 20 BLevel_11 BLevel_20", Game.manager.levelLabels[0].text + " " + Game.manager.levelLabels[9].text
			+ " " + Game.manager.levelButtons[0].name + " " + Game.manager.levelButtons[9].name);
		Assert.True(Find("backGround2").activeSelf);
		// Two LastP clicks go back to levels 1 to 10; the second click is refused at the first
		// page.
		Play("click LastP", "click LastP");
		Assert.Equal("1 10 BLevel_1 BLevel_10", Game.manager.levelLabels[0].text + " " + Game.manager.levelLabels[9].text
			+ " " + Game.manager.levelButtons[0].name + " " + Game.manager.levelButtons[9].name);
		Assert.True(Find("backGround0").activeSelf && !Find("backGround2").activeSelf);
	}

	[Fact]
	public void ALevelButtonPlaysItsLevel()
	{
		// A new level starts with the player at (0, 1, 0) and a score of 0.
		Assert.Equal("panels: pausePanel GUIPanel jumpPanel GamecenterIcon | player (0.00, 1.00, 0.00) | score 0",
			Play("click StartGameButton", "click NextP", "click BLevel_20"));
		Assert.True(Find("Level20").activeSelf && !Find("Level1").activeSelf);
		Assert.True(Find("backGround1").activeSelf && !Find("backGround2").activeSelf);
		// The in-game music replaces the intro music.
		Assert.True(Find("InGameSound1").audio.isPlaying && !Find("IntroSound").audio.isPlaying);
	}

	[Fact]
	public void ThePlayerWalksToTheBlockAndJumpsOntoIt()
	{
		// Forty frames of walking from x 0 bring the player up against the block at x 1.28.
		Play("click StartGameButton", "click BLevel_1", "press RightButton", "wait 40");
		Assert.Equal(1.28f, At("Player").x, 2);
		// Five frames into the jump the player is at y 1.6 and still at x 1.28, blocked sideways.
		Play("click JumpButton", "wait 5");
		Assert.Equal(new Vector3(1.28f, 1.6f, 0).ToString(), At("Player").ToString());
		Play("wait 6");
		Vector3 above = At("Player");
		Play("wait 1");
		// Once above the block, the player moves 0.052 to the right each frame.
		Assert.Equal(0.052f, At("Player").x - above.x, 3);
		Play("wait 10");
		// The player lands on top of the block at y 2, and the camera follows the player's x.
		Assert.Equal(new Vector3(2.1f, 2, 0).ToString(), At("Player").ToString());
		Assert.Equal(At("Player").x, At("MainCamera").x);
	}

	[Fact]
	public void LettingGoAgainstTheBlockStopsThePlayerOnceAJumpClearsIt()
	{
		// Right is released before the jump, so the player rises and lands back at the same x
		// instead of moving onto the block.
		Play("click StartGameButton", "click BLevel_1", "press RightButton", "wait 40", "release RightButton", "click JumpButton", "wait 40");
		Assert.Equal(new Vector3(1.28f, 1, 0).ToString(), At("Player").ToString());
	}

	[Fact]
	public void JumpStartsFromTheGroundOnlyAndACeilingEndsTheRise()
	{
		// The second click comes mid-air and is ignored, so y reads 1.7 within the first jump's
		// arc.
		Play("click StartGameButton", "click BLevel_1", "click JumpButton", "wait 10", "click JumpButton", "wait 10");
		Assert.Equal(1.7f, At("Player").y, 3);
		Play("wait 20");
		Assert.Equal(1, At("Player").y, 3);
		// A new object with a Collider2D placed at y 2.5 acts as a ceiling for the next jump.
		GameObject ceiling = new GameObject("Ceiling");
		ceiling.AddComponent<Collider2D>();
		ceiling.transform.position = new Vector3(0, 2.5f, 0);
		// Three frames up reach y 1.4. One frame later y is 1.3, so touching the ceiling turned
		// the rise into a fall.
		Play("click JumpButton", "wait 3");
		Assert.Equal(1.4f, At("Player").y, 3);
		Play("wait 1");
		Assert.Equal(1.3f, At("Player").y, 3);
	}

	[Fact]
	public void PauseButtonTogglesThePauseMenuAndTheControls()
	{
		Play("click StartGameButton", "click BLevel_1");
		Assert.StartsWith("panels: pausePanel pauseMenuPanel GamecenterIcon |", Play("click PauseButton"));
		Assert.StartsWith("panels: pausePanel GUIPanel jumpPanel GamecenterIcon |", Play("click PauseButton"));
	}

	[Fact]
	public void BackMenuButtonHidesTheGame()
	{
		// After ten frames of walking the player is at x 0.8; that position still shows in the
		// status after leaving to the menu.
		Play("click StartGameButton", "click BLevel_1", "press RightButton", "wait 10", "click PauseButton");
		Assert.Equal("panels: startPanel gameText GamecenterIcon | player (0.80, 1.00, 0.00) | score 0", Play("click BackMenuButton"));
		Assert.False(Find("Level1").activeSelf || Game.player.activeSelf);
		Assert.True(Find("IntroSound").audio.isPlaying);
	}

	[Fact]
	public void ATrapEndsTheGameAndATapRestarts()
	{
		// Walking to the block, jumping and waiting 120 frames carries the player into the trap,
		// which tips to 270 degrees.
		Play("click StartGameButton", "click BLevel_1", "press RightButton", "wait 40", "click JumpButton", "wait 120");
		Assert.Equal(270, Find("Trap").transform.localEulerAngles.z);
		// The game over panel appears one frame after the trap tips.
		Assert.StartsWith("panels: pausePanel GameOverPanel GamecenterIcon |", Play("wait 1"));
		Assert.True(Find("deathSound").audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("deaths"));
		// A tap restarts the level: the player is back at the start, the score is 0 and the trap
		// is upright and armed again.
		Assert.Equal("panels: pausePanel GUIPanel jumpPanel GamecenterIcon | player (0.00, 1.00, 0.00) | score 0", Play("tap"));
		Assert.Equal(0, Find("Trap").transform.localEulerAngles.z);
		Assert.False(Find("Trap").GetComponent<TrapScript>().wasTriggered);
		Assert.True(Find("InGameSound1").audio.isPlaying);
		Play("press RightButton", "wait 40", "click JumpButton", "wait 120");
		Assert.Equal(2, PlayerPrefs.GetInt("deaths"));
		// Splitting gives one more piece than matches. The ad shown at start shares this prefix
		// and is counted, so the two deaths add one ad here.
		Assert.Equal(2, output.ToString().Split("Chartboost: showing interstitial").Length - 1);
	}

	[Fact]
	public void AFallTrapRunsItsAnimatorInsteadOfTipping()
	{
		Play("click StartGameButton", "click BLevel_1");
		// Set after the level has loaded, so it applies to the trap the player is about to hit.
		Find("Trap").GetComponent<TrapScript>().whatIsThis = "Fall";
		Play("press RightButton", "wait 40", "click JumpButton", "wait 120");
		// A Fall trap enables its Animator and leaves its rotation at 0.
		Assert.True(Find("Trap").GetComponent<Animator>().enabled && Game.manager.isGameOvered);
		Assert.Equal(0, Find("Trap").transform.localEulerAngles.z);
		Play("tap");
		Assert.False(Find("Trap").GetComponent<Animator>().enabled);
	}

	[Fact]
	public void TheEndFlagWinsAndATapLoadsTheNextLevel()
	{
		// After release, the win panel is not yet shown at 40 frames but is shown by 50.
		Play("click StartGameButton", "click BLevel_1", "press LeftButton", "wait 35", "release LeftButton", "wait 40");
		Assert.False(Find("youWinPanel").activeSelf);
		Assert.StartsWith("panels: pausePanel youWinPanel GamecenterIcon |", Play("wait 10"));
		Assert.True(Find("winSound").audio.isPlaying);
		// Winning level 1 unlocks level 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.Equal("panels: pausePanel GUIPanel jumpPanel GamecenterIcon | player (0.00, 1.00, 0.00) | score 0", Play("tap"));
		Assert.True(Find("Level2").activeSelf && !Find("Level1").activeSelf);
	}

	[Fact]
	public void WinningTheLastLevelGoesBackToTheMenu()
	{
		// Same route on level 20; a tap after the last level returns to the menu instead of
		// loading another level.
		Play("click StartGameButton", "click NextP", "click BLevel_20", "press LeftButton", "wait 35", "release LeftButton", "wait 50");
		Assert.StartsWith("panels: startPanel gameText GamecenterIcon |", Play("tap"));
		Assert.False(Find("Level20").activeSelf);
	}

	[Fact]
	public void EndlessBuildsBlocksAsThePlayerGoesAndSavesTheBestScore()
	{
		// With this seed the run gets past the first block's creation trigger.
		UnityEngine.Random.InitState(1);
		LevelCreator creator = Game.manager.GetComponent<LevelCreator>();
		Play("click EndLessButton");
		// The first generated ground piece starts at x 5.
		Assert.Equal(5, Engine.objects.Where(found => found.name == "Ground(Clone)").Min(found => found.transform.position.x));
		// xPos grows when the next block is built, so a larger value later means a new block was
		// created during the run.
		int blockEnd = creator.xPos;
		RunRight(() => creator.xPos > blockEnd);
		int score = Game.manager.scoreEndless;
		Assert.True(creator.xPos > blockEnd && score > 1 && !Game.manager.isGameOvered);
		Assert.Equal("" + score, Game.manager.scoreLabel.text);
		// Back at the menu the status score reads 0, but the best endless score is saved.
		Assert.EndsWith("| score 0", Play("click PauseButton", "click BackMenuButton"));
		Assert.Equal(score, PlayerPrefs.GetInt("endlessScore"));
		Assert.Equal("Endless\nScore:" + score, Find("EndlessScoreLabel").GetComponent<UILabel>().text);
		// Leaving the run removes all generated ground pieces.
		Assert.Null(Find("Ground(Clone)"));
	}

	[Fact]
	public void ATouchedCheckpointIsWhereEndlessRestarts()
	{
		// With this seed the run passes twenty traps, touches the checkpoint, then meets a trap.
		UnityEngine.Random.InitState(345);
		Play("click EndLessButton");
		// The condition never holds, so the run lasts until game over or the frame cap.
		RunRight(() => false);
		Assert.True(Game.manager.isGameOvered && Game.manager.GetComponent<LevelCreator>().isCheckPointed);
		Play("tap");
		// The restart x is the checkpoint's x cut to a whole number; a checkpoint at 57.8 would
		// restart the player at 57.
		Assert.Equal((int) At("CheckPoint(Clone)").x, At("Player").x);
	}

	[Fact]
	public void SettingsDeleteClearsProgressAndReloads()
	{
		Assert.StartsWith("panels: startPanel gameText GamecenterIcon |", Play("click Settings", "click BackFSettings"));
		// Kept to show that Delete replaces the manager with a new one.
		GameManager before = Game.manager;
		// Set after start so the test shows that Delete clears it.
		PlayerPrefs.SetInt("endlessScore", 7);
		Assert.StartsWith("panels: anchorSettings GamecenterIcon |", Play("click Settings"));
		Assert.StartsWith("panels: startPanel gameText GamecenterIcon |", Play("click Delete"));
		Assert.NotSame(before, Game.manager);
		Assert.Equal(0, PlayerPrefs.GetInt("endlessScore"));
		Assert.Equal("Endless\nScore:0", Find("EndlessScoreLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void FacebookButtonsLogInPostTheBestScoreAndInvite()
	{
		// This best score is the number the share post quotes.
		PlayerPrefs.SetInt("endlessScore", 3);
		// Login, share and invite all leave the Facebook panel open.
		Assert.StartsWith("panels: anchorFace GamecenterIcon |", Play("click Facebook", "click FLogin", "click FShare", "click FInvite"));
		Assert.Contains("Facebook: logged in", output.ToString());
		Assert.Contains("Facebook: posted \"My best endless score is 3!\"", output.ToString());
		Assert.Contains("Facebook: sent the request", output.ToString());
		Assert.StartsWith("panels: startPanel gameText GamecenterIcon |", Play("click BackFace"));
	}

	[Fact]
	public void TwitterOpensTheStudiosAddress()
	{
		Play("click Twitter");
		// The button writes an OpenURL line with the studio's address.
		Assert.Contains("OpenURL https://www.twitter.com/ExampleGameStudio", output.ToString());
	}

	[Fact]
	public void ANewBestEndlessScoreIsReportedToTheLeaderboard()
	{
		// The leaderboard icon is hidden at start and appears after one frame.
		Assert.False(Find("GamecenterIcon").activeSelf);
		Assert.Contains("GamecenterIcon", Play("wait 1"));
		UnityEngine.Random.InitState(1);
		Play("click EndLessButton");
		RunRight(() => Game.manager.scoreEndless > 0);
		// Leaving saves the new best score, which the leaderboard button then reports.
		Play("click PauseButton", "click BackMenuButton", "click LeaderButton");
		Assert.Contains("Reporting to endless_best", output.ToString());
		Assert.Contains("Leaderboard endless_best: ", output.ToString());
	}

	[Fact]
	public void AnAdShowsAtStartAndTheBackKeyClosesItThenQuits()
	{
		Assert.Contains("Chartboost: showing interstitial default", output.ToString());
		// The first back press only closes the ad; the second quits.
		Play("back");
		Assert.Contains("Chartboost: closed interstitial default", output.ToString());
		Assert.False(Engine.quit);
		Play("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheMobWalksAndTurnsAndTheAnimationsCycle()
	{
		Play("wait 10");
		// The title's scale grows by 0.1 every ten frames.
		Assert.Equal(new Vector3(1.1f, 1.1f, 1).ToString(), Find("gameText").transform.localScale.ToString());
		Play("wait 10");
		Assert.Equal(new Vector3(1.2f, 1.2f, 1).ToString(), Find("gameText").transform.localScale.ToString());
		Play("click StartGameButton", "click BLevel_1", "wait 24");
		// After 24 frames the mob is at x 7.4 facing forward. Five frames later it is at 7.5 and
		// has turned 180 degrees.
		Assert.Equal(7.4f, At("Mob").x, 3);
		Assert.Equal(0, Find("Mob").transform.localEulerAngles.y);
		Play("wait 5");
		Assert.Equal(7.5f, At("Mob").x, 3);
		Assert.Equal(180, Find("Mob").transform.localEulerAngles.y);
		Assert.Equal(350, Find("EndFlag").transform.localEulerAngles.z);
	}
}
