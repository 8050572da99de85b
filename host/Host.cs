/*
 * Runs the game as a text console. Main asks for the Game scene and hands each typed line to Play.
 * Play applies the line through Command, then steps frames of 1/30 s. When a frame finds no
 * GameController object, BuildScene creates the canvas and fills in the GameContoller fields
 * before frames go on. After each frame, ShowScreen prints only the screen parts whose text
 * differs from the last print. The loop stops at end of input or once the active scene is no
 * longer Game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: does the engine's part. It builds the game scene, runs its frames, prints what changed on the screen
// and passes the player's typed clicks to the game.
public static class Host
{
	/// <summary>
	/// Holds the last printed text for each label. It is static, so it outlives scene rebuilds and
	/// a part is printed again only when its text changes.
	/// </summary>
	static Dictionary<string, string> screen = new Dictionary<string, string>();

	public static void Main()
	{
		SceneManager.LoadScene("Game");
		// The first line is empty, so the first Play call only runs frames. At end of input
		// ReadLine gives null, which stops the loop.
		for(string line=""; line!=null && Play(line); line=Console.ReadLine())
		{
		}
	}

	// Carries out one typed line, then runs frames until the game waits for the next; false once another scene is loaded.
	public static bool Play(string line)
	{
		if(line!="")
			Command(line);
		while(true)
		{
			// Takes the result before the checks below. It is true while tweens play or behaviours
			// have not started, which decides whether to wait for input.
			bool busy=Engine.RunFrame(1f/30);
			if(SceneManager.GetActiveScene().name!="Game")
			{
				Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
				return false;
			}
			// A scene load ends every object, so a missing GameController means a fresh Game scene
			// (at start or for the next round) that must be built before anything is shown.
			if(GameObject.Find("GameController")==null)
			{
				BuildScene();
				// Skips ShowScreen for this pass, because its lookups need the fields that
				// BuildScene has just set.
				continue;
			}
			ShowScreen();
			if(!busy)
				return true;
		}
	}

	// The game scene, as its scene file holds it.
	public static void BuildScene()
	{
		GameObject canvas=new GameObject("Canvas");
		GameContoller gc=Add<GameContoller>(canvas, "GameController");
		gc.canvas=canvas;
		for(int i=0;i<4;i++)
		{
			gc.players[i]=Add<Player>(canvas, "Player" + (i+1));
			// Each player's disabled Animator marks the turn: ShowScreen lists the players whose
			// Animator is enabled.
			Add<Animator>(gc.players[i].gameObject, "Name").enabled=false;
			gc.suitArray[i]=new Sprite { name="Suit" + (i+1) };
		}
		gc.cardBgAray[0]=new Sprite { name="Back0" };
		gc.cardBgAray[1]=new Sprite { name="Back1" };
		gc.p1RoundText=Add<Text>(canvas, "P1Round");
		gc.p2RoundText=Add<Text>(canvas, "P2Round");
		gc.p3RoundText=Add<Text>(canvas, "P3Round");
		gc.p4RoundText=Add<Text>(canvas, "P4Round");
		gc.totalRoundText=Add<Text>(canvas, "TotalRound");
		gc.currentSuit=Add<Image>(canvas, "CurrentSuit");
		gc.disArea=Add<DiscardArea>(canvas, "DiscardArea");
		gc.discardArea=gc.disArea.gameObject;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject o=new GameObject(name);
		o.transform.SetParent(parent.transform, false);
		return o.AddComponent<T>();
	}

	static void Command(string line)
	{
		GameContoller gc=GameContoller.Instance;
		// Finds the dialogs by their instance names, which carry the (Clone) suffix that
		// Instantiate adds.
		GameObject call=GameObject.Find("MakeCall(Clone)");
		GameObject table=GameObject.Find("ScoreTable(Clone)");
		int n;
		if(int.TryParse(line, out n))
		{
			// While the call dialog is open, 1 to 13 is a call. Otherwise the number is an index
			// into player 1's hand, so with five cards 0 to 4 play the card printed with that
			// index. Numbers out of range are dropped without the unknown message.
			if(call!=null && n>=1 && n<=13)
				call.GetComponent<MakeCall>().OnCall(n);
			else if(call==null && n>=0 && n<gc.players[0].cards.Count)
				gc.players[0].cards[n].GetComponent<Card>().OnClick();
		}
		else if(line=="score")
			gc.OnScoreBoard();
		else if(line=="ok" && table!=null)
			table.GetComponent<ScoreTable>().OnOk();
		else if(line=="hint")
			gc.OnHintButton();
		else if(line=="sound on" || line=="sound off")
			gc.OnSoundButton(line=="sound on");
		else if(line=="home")
			gc.OnHome();
		else if(line=="esc")
			Input.keyDown=KeyCode.Escape;
		else
			Console.WriteLine("unknown: " + line);
	}

	static void ShowScreen()
	{
		GameContoller gc=GameContoller.Instance;
		Show("turn", string.Join(" ", gc.players.Where(p => p.GetComponentInChildren<Animator>().enabled).Select(p => p.gameObject.name)));
		Show("round", gc.totalRoundText.text + "  calls " + gc.p1RoundText.text + " " + gc.p2RoundText.text + " " + gc.p3RoundText.text + " " + gc.p4RoundText.text);
		Show("table", string.Join(" ", gc.discardArea.transform.Cast<Transform>().Select(t => t.GetComponent<Card>().sprite.sprite.name)));
		// Prints a dimmed card (image alpha below 1) in brackets, so a dimmed card at index 2
		// shows as [2:face].
		Show("hand", string.Join(" ", gc.players[0].cards.Select((c, i) => Dimmed(c) ? "[" + i + ":" + Face(c) + "]" : i + ":" + Face(c))));
		Show("others", string.Join(" ", gc.players.Skip(1).Select(p => p.cards.Count)));
		// Lists each open dialog followed by the text of each of its children. A child without a
		// Text adds a bare " | ".
		Show("dialog", string.Join(" ", gc.canvas.transform.Cast<Transform>().Where(t => t.gameObject.name.EndsWith("(Clone)"))
			.Select(t => t.gameObject.name + string.Concat(t.Cast<Transform>().Select(c => " | " + c.GetComponent<Text>()?.text)))));
	}

	static bool Dimmed(GameObject card) => card.GetComponent<Card>().sprite.color.a<1;
	static string Face(GameObject card) => card.GetComponent<Card>().sprite.sprite.name;

	static void Show(string label, string value)
	{
		// A label seen for the first time always prints; after that, only a change prints it.
		if(screen.TryGetValue(label, out string old) && old==value)
			return;
		screen[label]=value;
		Console.WriteLine(label + ": " + value);
	}
}
