/*
 * Runs the game through Host.Play, feeding it the lines a player would type (the call, "0" to play
 * on, "ok", "score", "hint", "sound off", "home"), and checks GameContoller.Instance, DB.Instance,
 * scene objects found by name and the console text captured in log. Each test starts from NewGame,
 * and some set fields or call methods such as OnCardPlaced, OnWinningTurn or ShowHint directly to
 * force a case.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game as the host runs it: one class, so that the tests, which share the engine's scene, run one at a time.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new GameTests for each test, so each test's captured console text starts
	/// empty.
	/// </summary>
	StringWriter log = new StringWriter();

	// The host's scene, with DB as at launch; started and waiting at the call dialog unless dealt is false.
	GameContoller NewGame(bool dealt = true)
	{
		// Sets DB's private static field instance to null, so rounds and scores left by an earlier
		// test are not seen.
		typeof(DB).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		System.Console.SetOut(log);
		// The SceneManager shown only records this name; the load, which ends every scene object,
		// happens later in LoadPending.
		SceneManager.LoadScene("Game");
		if (dealt)
			Host.Play("");
		else
		{
			// One frame is run and the scene built, without the empty start line that deals.
			Engine.RunFrame(0);
			Host.BuildScene();
		}
		return GameContoller.Instance;
	}

	/// <summary>
	/// The card is parented to the seat but not added to its cards list; callers add it when a hand
	/// needs it.
	/// </summary>
	static Card NewCard(int playerId, int rank, int id)
	{
		Card card = Object.Instantiate(Resources.Load("Prefab/Card") as GameObject).GetComponent<Card>();
		card.transform.SetParent(GameContoller.Instance.players[playerId].transform);
		card.playerId = playerId;
		card.rank = rank;
		card.id = id;
		return card;
	}

	/// <summary>
	/// A call of 3, then one "0" line per card of a 13-card hand.
	/// </summary>
	static void PlayRound()
	{
		Host.Play("3");
		for (int i = 0; i < 13; i++)
			Host.Play("0");
	}

	/// <summary>
	/// Texts of the score table's children, in child order; "(Clone)" is the name Unity gives an
	/// instantiated prefab.
	/// </summary>
	static string[] ScoreTexts() => GameObject.Find("ScoreTable(Clone)").transform.Cast<Transform>().Select(t => t.GetComponent<UnityEngine.UI.Text>().text).ToArray();

	[Fact]
	public void StartDealsThirteenDifferentCardsEachAndAsksForTheCall()
	{
		GameContoller gc = NewGame();
		Assert.Equal("ROUND: 1/5", gc.totalRoundText.text);
		Assert.Equal("0/0", gc.p1RoundText.text);
		// Every other seat has a call of 1 to 3 and no tricks yet.
		Assert.All(new[] { gc.p2RoundText, gc.p3RoundText, gc.p4RoundText }, t => Assert.Matches("^0/[123]$", t.text));
		Card[][] hands = gc.players.Select(p => p.cards.Select(c => c.GetComponent<Card>()).ToArray()).ToArray();
		Assert.All(hands, h => Assert.Equal(13, h.Length));
		Assert.Equal(52, hands.SelectMany(h => h).Select(c => c.frontSide.name).Distinct().Count());
		// Player 1's hand is sorted by suit then rising value; the other hands by suit then
		// falling value.
		Assert.Equal(hands[0].OrderBy(c => c.rank).ThenBy(c => c.id), hands[0]);
		Assert.All(hands.Skip(1), h => Assert.Equal(h.OrderBy(c => c.rank).ThenByDescending(c => c.id), h));
		Assert.Contains("Ads: banner ad removed", log.ToString());
		Assert.NotNull(GameObject.Find("MakeCall(Clone)"));
	}

	[Fact]
	public void CallIsShownAndPlayerOneLeads()
	{
		GameContoller gc = NewGame();
		Host.Play("3");
		Assert.Equal("0/3", gc.p1RoundText.text);
		Assert.Null(GameObject.Find("MakeCall(Clone)"));
		Assert.True(gc.canMove);
		Assert.True(gc.players[0].GetComponentInChildren<Animator>().enabled);
	}

	[Fact]
	public void ClickPlaysATrickThatOthersFollowAndItsWinnerLeadsTheNext()
	{
		GameContoller gc = NewGame();
		// Neither this click before the call, nor a click on seat 2's card, nor "99" plays a card,
		// as the count check below shows.
		gc.players[0].cards[0].GetComponent<Card>().OnClick();
		Host.Play("3");
		gc.players[1].cards[0].GetComponent<Card>().OnClick();
		Host.Play("99");
		Assert.All(gc.players, p => Assert.Equal(13, p.cards.Count));
		Card led = gc.players[0].cards[0].GetComponent<Card>();
		Host.Play("0");
		// The first logged line naming four cards is this trick; each name's part before '/' is
		// compared as the suit.
		string[] trick = log.ToString().Split('\n').First(l => l.StartsWith("table: ") && l.Split(' ').Length == 5).Split(' ').Skip(1).ToArray();
		Assert.Equal(led.frontSide.name, trick[0]);
		// A seat that did not follow the led suit must hold none of it.
		for (int i = 1; i < 4; i++)
			if (trick[i].Split('/')[0] != trick[0].Split('/')[0])
				Assert.DoesNotContain(gc.players[i].cards, c => c.GetComponent<Card>().rank == led.rank);
		int winner = DB.Instance.lastWinnerId;
		int[] scored = { gc.p1_ScoredCall, gc.p2_ScoredCall, gc.p3_ScoredCall, gc.p4_ScoredCall };
		Assert.Equal(1, scored.Sum());
		Assert.Equal(1, scored[winner]);
		Assert.True(gc.canMove);
		// The winner leads the next trick, so seats from the winner on have already played in it:
		// a winner of 2 leaves seats 2 and 3 with 11 cards and seats 0 and 1 with 12.
		for (int i = 0; i < 4; i++)
			Assert.Equal(winner > 0 && i >= winner ? 11 : 12, gc.players[i].cards.Count);
	}

	[Fact]
	public void TrickGoesToTheHighestSpadeElseTheHighestCardOfTheLedSuit()
	{
		// rank and id of players 1 to 4's cards in the order played, then the winner
		int[][] tricks =
		{
			new[] { 2, 5, 2, 12, 3, 14, 2, 3, 1 },
			new[] { 4, 9, 4, 3, 2, 14, 3, 14, 0 },
			new[] { 2, 14, 1, 2, 2, 13, 1, 3, 3 },
			new[] { 1, 5, 2, 14, 1, 10, 4, 14, 2 },
		};
		// In the third trick, the ace of hearts leads, seat 2's spade 2 takes over, seat 3's heart
		// 13 does not, and seat 4's spade 3 beats the spade 2, so seat 3 wins.
		foreach (int[] t in tricks)
		{
			GameContoller gc = NewGame(false);
			for (int p = 0; p < 4; p++)
			{
				// Two more clubs per seat, so no hand is empty after this trick.
				gc.players[p].cards.Add(NewCard(p, 3, 2).gameObject);
				gc.players[p].cards.Add(NewCard(p, 3, 3).gameObject);
			}
			for (int p = 0; p < 4; p++)
				gc.disArea.OnCardPlaced(NewCard(p, t[2 * p], t[2 * p + 1]));
			Assert.Equal(t[8], DB.Instance.lastWinnerId);
			Assert.Equal(1, new[] { gc.p1_ScoredCall, gc.p2_ScoredCall, gc.p3_ScoredCall, gc.p4_ScoredCall }[t[8]]);
			Assert.Equal(0, gc.currentRank);
		}
	}

	[Fact]
	public void RoundEndOpensTheScoreTableWithTheRoundsScores()
	{
		GameContoller gc = NewGame();
		PlayRound();
		Assert.False(gc.isGameInProgress);
		Assert.Equal(13, gc.p1_ScoredCall + gc.p2_ScoredCall + gc.p3_ScoredCall + gc.p4_ScoredCall);
		float[] scores = { DB.Instance.p1Scores.Single(), DB.Instance.p2Scores.Single(), DB.Instance.p3Scores.Single(), DB.Instance.p4Scores.Single() };
		Assert.Equal(scores.Select(f => f.ToString("0.0") + " TOTAL: " + f.ToString("0.0")), ScoreTexts());
	}

	[Fact]
	public void OkDealsTheNextRoundAndAfterTheLastGoesHome()
	{
		NewGame(false);
		// Starting from 3, the deal shows round 4, the first ok deals round 5 of 5, and the second
		// ok goes home.
		DB.Instance.currentRound = 3;
		Host.Play("");
		PlayRound();
		Assert.True(Host.Play("ok"));
		GameContoller gc = GameContoller.Instance;
		Assert.Equal("ROUND: 5/5", gc.totalRoundText.text);
		Assert.Equal("0/0", gc.p1RoundText.text);
		Assert.All(gc.players, p => Assert.Equal(13, p.cards.Count));
		// Only round 4's score, as DB was reset before this game.
		Assert.Single(DB.Instance.p4Scores);
		PlayRound();
		Assert.False(Host.Play("ok"));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Empty(DB.Instance.p4Scores);
	}

	[Fact]
	public void ScoreboardShowsTheScoresSoFarAndOkGoesBackToPlay()
	{
		GameContoller gc = NewGame();
		Host.Play("3");
		Host.Play("score");
		// No round is scored yet, so each column shows only its total.
		Assert.All(ScoreTexts(), t => Assert.Equal("TOTAL: 0.0", t));
		Assert.Contains("Sound: cardPlace1", log.ToString());
		Host.Play("ok");
		Assert.Null(GameObject.Find("ScoreTable(Clone)"));
		Host.Play("0");
		Assert.Equal(12, gc.players[0].cards.Count);
	}

	[Fact]
	public void ScoreIsTheCallAndATenthAnOvertrickWhenMadeElseMinusTheCall()
	{
		GameContoller gc = NewGame(false);
		gc.p1_SelectedCall = 3;
		gc.p1_ScoredCall = 4;
		gc.p2_SelectedCall = 3;
		gc.p2_ScoredCall = 2;
		gc.p3_SelectedCall = 2;
		gc.p3_ScoredCall = 2;
		// Trick 0 gives player 1 a fifth trick: call 3 made with 2 over scores 3 + 0.2 = 3.2;
		// player 2's 2 of 3 scores -3; player 3's exact 2 scores 2.
		gc.OnWinningTurn(0);
		Assert.Equal(3.2f, DB.Instance.p1Scores.Single(), 0.001f);
		Assert.Equal(-3f, DB.Instance.p2Scores.Single());
		Assert.Equal(2f, DB.Instance.p3Scores.Single());
	}

	// Dimmed are the cards that cannot be played: all but the led suit when held, else all but spades, else none.
	static void AssertHint(GameContoller gc)
	{
		Card[] hand = gc.players[0].cards.Select(c => c.GetComponent<Card>()).ToArray();
		// The led suit if held, else spades if a suit was led and a spade is held, else 0 meaning
		// nothing dimmed.
		int playable = hand.Any(c => c.rank == gc.currentRank) ? gc.currentRank : gc.currentRank != 0 && hand.Any(c => c.rank == 1) ? 1 : 0;
		Assert.All(hand, c => Assert.Equal(playable != 0 && c.rank != playable ? 0.5f : 1f, c.sprite.color.a));
	}

	[Fact]
	public void HintDimsTheCardsThatCannotBePlayed()
	{
		GameContoller gc = NewGame();
		Host.Play("3");
		Host.Play("hint");
		Assert.Contains("Sound: cardPlace1", log.ToString());
		Assert.Contains("Ads: interstitial ad would be shown", log.ToString());
		Host.Play("0");
		AssertHint(gc);
		Card[] hand = gc.players[0].cards.Select(c => c.GetComponent<Card>()).ToArray();
		// Showing the hint for another suit must undo the dimming left by the first.
		gc.currentRank = hand.Last().rank;
		gc.ShowHint(true);
		gc.currentRank = hand[0].rank;
		gc.ShowHint(true);
		AssertHint(gc);
		Host.Play("hint");
		Assert.All(hand, c => Assert.Equal(1f, c.sprite.color.a));
	}

	[Fact]
	public void SoundOffSilencesTheButtonsAndSoundOnBringsThemBack()
	{
		NewGame();
		Host.Play("sound off");
		Host.Play("score");
		Host.Play("hint");
		// Score and hint were pressed, yet nothing was played while sound was off.
		Assert.DoesNotContain("Sound:", log.ToString());
		Host.Play("sound on");
		Assert.Contains("Sound: cardPlace1", log.ToString());
	}

	[Theory]
	[InlineData("home")]
	[InlineData("esc")]
	public void HomeAndEscapeResetTheGameAndLoadMainAndTheNextGameStartsAtRoundOne(string line)
	{
		NewGame();
		Host.Play("3");
		Host.Play("0");
		// An added score, so the test can see home or escape clear it.
		DB.Instance.p2Scores.Add(1f);
		Assert.False(Host.Play(line));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		// Only home logs the rewarded video.
		Assert.Equal(line == "home", log.ToString().Contains("Ads: rewarded video would be shown"));
		Assert.Equal(DB.Turn.None, DB.Instance.playerTurn);
		Assert.Equal(-1, DB.Instance.lastWinnerId);
		Assert.Empty(DB.Instance.p2Scores);
		// A new game after going home starts again at round one.
		SceneManager.LoadScene("Game");
		Host.Play("");
		Assert.Equal("ROUND: 1/5", GameContoller.Instance.totalRoundText.text);
	}
}
