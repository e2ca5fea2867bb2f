/*
 * Main registers the levels, loads the first one (named by the first argument, or "Splash"), then
 * reads lines until quit is requested or input ends. Each line is split by Words and acted on by
 * Command. Input commands press a key or touch, run the engine for the given seconds, release, and
 * step one more frame. Click and Show search the active objects. An exception on one line is
 * printed and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//	The start: Unity's host part for the game's scripts. It builds the levels, runs the frames and
//	reads typed commands, one a line; Debug.Log lines and exceptions print as they come.
public static class Program
{
	/// <summary>
	/// Printed whenever Command rejects a line.
	/// </summary>
	private const string Usage = "commands: wait S | hold Vertical S | hold Torpedo S | tap up | touch X Y S | click OBJECT [METHOD [VALUE]] | load LEVEL | show | quit";
	
	//	Level indexes follow this order: the scripts check loadedLevel > 1 for the game level
	public static void RegisterLevels ()
	{
		Engine.RegisterLevel("Splash", SplashLevel.Build);
		Engine.RegisterLevel("Start Menu Paid", MenuLevel.Build);
		Engine.RegisterLevel("Game", GameLevel.Build);
		Engine.RegisterLevel("betaClosed", BetaClosedLevel.Build);
	}
	
	public static void Main (string[] args)
	{
		RegisterLevels();
		Engine.LevelLoaded += name => Console.WriteLine("level: " + name);
		//	the level loads at the end of a frame; its first frame runs before any command
		Engine.LoadLevel(args.Length > 0 ? args[0] : "Splash");
		Engine.Step();
		Engine.Step();
		
		string line;
		// Ends on a quit request or when ReadLine returns null at the end of input.
		while(!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				if(!Command(Words(line)))
				{
					Console.WriteLine(Usage);
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("exception: " + e);
			}
		}
		
		// Input ran out without a quit command, so quit here the way "quit" would.
		if(!Engine.QuitRequested)
		{
			Application.Quit();
		}
	}
	
	private static bool Command (List<string> words)
	{
		float x, y, seconds;
		string name = words.Count > 0 ? words[0] : "";
		
		if(name == "wait" && words.Count == 2 && Number(words[1], out seconds))
		{
			Engine.Run(seconds);
		}
		else if(name == "hold" && words.Count == 3 && (words[1] == "Vertical" || words[1] == "Torpedo") && Number(words[2], out seconds))
		{
			// "Vertical" presses the up arrow and "Torpedo" presses space.
			KeyCode key = words[1] == "Vertical" ? KeyCode.UpArrow : KeyCode.Space;
			Input.SetKey(key, true);
			Engine.Run(seconds);
			Input.SetKey(key, false);
			// One more frame runs with the key released, so the scripts see it go up.
			Engine.Step();
		}
		else if(name == "tap" && words.Count == 2 && words[1] == "up")
		{
			Input.SetKey(KeyCode.UpArrow, true);
			Engine.Step();
			Input.SetKey(KeyCode.UpArrow, false);
			Engine.Step();
		}
		else if(name == "touch" && words.Count == 4 && Number(words[1], out x) && Number(words[2], out y) && Number(words[3], out seconds))
		{
			Input.SetTouch(new Vector2(x, y), true);
			Engine.Run(seconds);
			Input.SetTouch(new Vector2(x, y), false);
			Engine.Step();
		}
		else if(name == "click" && words.Count >= 2 && words.Count <= 4)
		{
			// The method defaults to OnClick. The value goes through Value, so "click musicSlider
			// ChangeMusicVolume 0.5" passes the float 0.5.
			Click(words[1], words.Count > 2 ? words[2] : "OnClick", words.Count > 3 ? Value(words[3]) : null);
		}
		else if(name == "load" && words.Count >= 2)
		{
			// Level names may contain spaces: "load Start Menu Paid" joins the words back into
			// "Start Menu Paid".
			Application.LoadLevel(string.Join(" ", words.GetRange(1, words.Count - 1)));
			Engine.Step();
		}
		else if(name == "show" && words.Count == 1)
		{
			Show();
		}
		else if(name == "quit" && words.Count == 1)
		{
			Application.Quit();
		}
		else
		{
			// A blank line counts as handled; any other unmatched line, such as a bare "wait",
			// returns false and prints Usage.
			return name == "";
		}
		
		return true;
	}
	
	//	What an NGUI button, slider or checkbox sends to its object; a slider or checkbox on or under it that sends
	//	this method moves to the value first
	private static void Click (string objectName, string method, object value)
	{
		// Only the first shown object with the name receives the click; hidden ones with that name
		// are skipped.
		foreach(GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if(go.name == objectName && Shown(go))
			{
				foreach(UISlider slider in go.GetComponentsInChildren<UISlider>())
				{
					// The value must match the widget's type, a float for a slider or a bool for a
					// checkbox; otherwise only the message is sent.
					if(slider.functionName == method && value is float)
					{
						slider.sliderValue = (float)value;
					}
				}
				foreach(UICheckbox checkbox in go.GetComponentsInChildren<UICheckbox>())
				{
					if(checkbox.functionName == method && value is bool)
					{
						checkbox.isChecked = (bool)value;
					}
				}
				// With no value given, the message is sent with null.
				go.SendMessage(method, value);
				return;
			}
		}
		
		Console.WriteLine("no active object named " + objectName);
	}
	
	private static void Show ()
	{
		foreach(GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if(!Shown(go))
			{
				continue;
			}
			
			// The first matching type in this chain decides the line printed, so the order counts
			// wherever a component is more than one of these types.
			foreach(Component c in go.GetComponents<Component>())
			{
				if(c is UILabel)
				{
					Console.WriteLine(go.name + ": " + ((UILabel)c).text.Replace("\n", "\\n"));
				}
				else if(c is UIFilledSprite)
				{
					Console.WriteLine(go.name + ": fill " + Text(((UIFilledSprite)c).fillAmount));
				}
				else if(c is UISlider)
				{
					Console.WriteLine(go.name + ": value " + Text(((UISlider)c).sliderValue));
				}
				else if(c is UICheckbox)
				{
					Console.WriteLine(go.name + ": checked " + ((UICheckbox)c).isChecked);
				}
				else if(c is UISprite)
				{
					Console.WriteLine(go.name + ": sprite " + ((UISprite)c).spriteName);
				}
				else if(c is UITexture)
				{
					Console.WriteLine(go.name + ": texture");
				}
				else if(c is TextMesh)
				{
					Console.WriteLine(go.name + ": " + ((TextMesh)c).text.Replace("\n", "\\n"));
				}
				//	in the game level the enemies and the pickups (the jellyfish among them)
				else if(c is Enemy || c is JellyFish || c is Powerup)
				{
					Console.WriteLine(go.name + ": position " + go.transform.position);
				}
			}
		}
		
		// The player line prints only in the "Game" level and only while a sub exists.
		PlayerSub player = GameManager.PlayerCharacter;
		
		if(Application.loadedLevelName == "Game" && player != null)
		{
			Console.WriteLine("player: position " + player.transform.position + " health " + player.currentHealthPoints + " level " + player.Level
				+ " shells " + PlayerManager.PlayerShells + " dead " + player.isDead);
		}
	}
	
	//	Active itself and under active parents
	private static bool Shown (GameObject go)
	{
		// Walks up to the root: a child that is active itself still counts as hidden when any
		// ancestor is inactive.
		for(Transform t = go.transform; t != null; t = t.parent)
		{
			if(!t.gameObject.active)
			{
				return false;
			}
		}
		
		return true;
	}
	
	private static object Value (string word)
	{
		float number;
		bool flag;
		
		// A number is tried before a bool, so "1" becomes the float 1. bool.TryParse accepts
		// "true" or "false" in any case, and anything else stays a string.
		if(Number(word, out number))
		{
			return number;
		}
		if(bool.TryParse(word, out flag))
		{
			return flag;
		}
		return word;
	}
	
	private static bool Number (string word, out float number)
	{
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}
	
	private static string Text (float number)
	{
		// At most two decimals, with no trailing zeros: 0.456 prints "0.46" and 1 prints "1".
		return number.ToString("0.##", CultureInfo.InvariantCulture);
	}
	
	//	Words split at spaces; "quoted names" stay whole
	private static List<string> Words (string line)
	{
		List<string> words = new List<string>();
		string word = null;
		bool quoted = false;
		
		foreach(char c in line)
		{
			if(c == '"')
			{
				quoted = !quoted;
				// A quote starts a word even if nothing follows, so "" gives an empty word. The
				// quote marks themselves are dropped: click "Play Again" yields two words.
				word = word ?? "";
			}
			else if(char.IsWhiteSpace(c) && !quoted)
			{
				// A null word means none has started, so runs of spaces add no empty words.
				if(word != null)
				{
					words.Add(word);
				}
				word = null;
			}
			else
			{
				word += c;
			}
		}
		
		// The last word is added at the end of the line; with an unclosed quote, everything after
		// it stays in one word.
		if(word != null)
		{
			words.Add(word);
		}
		
		return words;
	}
}
