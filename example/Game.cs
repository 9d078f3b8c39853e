/*
 * Drives the game from text commands. Boot resets the Engine, points its output at the writer,
 * opens the save file, registers every level, loads the lobby level "setting" and runs a first
 * frame, so it has to come before any Exec. Exec parses one line and acts on it through injected
 * input, reflected method calls, button clicks or state dumps, then advances one frame and reports
 * whether play goes on. Press and Show share one depth-first walk over active objects, so the
 * button numbers Show prints are the K that Press counts. Print writes nothing while Engine.Output
 * is null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// The start: boots the game from the lobby and runs a player's commands, one a line.
public static class Game {

	public static void Boot(string savePath, TextWriter output){
		Engine.Reset();
		Engine.Output = output;
		PlayerPrefs.Open(savePath);
		Scenes.RegisterAll();
		Application.LoadLevel("setting");
		Engine.Frame();
	}

	// Runs one command and then one frame; false once the game quits.
	public static bool Exec(string line){
		line = line.Trim();
		// A blank line runs no frame and only reports the quit state.
		if(line.Length == 0)
			return !Engine.QuitRequested;
		Print("> " + line);
		// Splitting drops empty entries, so w[0] exists for any line that is not blank after
		// trimming.
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch(w[0]){
		case "quit":
			// quit returns at once, without running a frame.
			return false;
		case "call":
			if(w.Length < 3){ Print("! usage: call TYPE METHOD [ARG]"); break; }
			// ARG is the rest of the original line, so it may contain spaces.
			Call(w[1], w[2], w.Length > 3 ? Rest(line, 3) : null);
			break;
		case "press":
			int k = 1;
			string name = Rest(line, 1);
			// A last word that parses as an integer becomes K and is cut off the name, so "press
			// back 2" clicks the second "back". The reset in the else branch is needed because
			// TryParse leaves k at 0 when it fails. With only two words, as in "press 3", the
			// number is taken as the name.
			if(w.Length > 2 && int.TryParse(w[w.Length - 1], out k))
				name = name.Substring(0, name.LastIndexOf(' ')).TrimEnd();
			else
				k = 1;
			Press(name, k);
			break;
		case "key":
			if(w.Length < 2){ Print("! usage: key escape"); break; }
			Input.InjectKey(w[1].ToLowerInvariant());
			break;
		case "tap":
			float x, y;
			if(w.Length < 3 || !Num(w[1], out x) || !Num(w[2], out y)){ Print("! usage: tap X Y (viewport 0..1)"); break; }
			// The coordinates are viewport fractions: "tap 0.5 0.25" on an 800 by 600 screen
			// injects a touch at (400, 150).
			Input.InjectTouch(new Vector2(x * Screen.width, y * Screen.height));
			break;
		case "mouse":
			Input.InjectMouse(new Vector2(Screen.width / 2f, Screen.height / 2f));
			break;
		case "wait":
			float s;
			if(w.Length < 2 || !Num(w[1], out s)){ Print("! usage: wait SECONDS"); break; }
			// wait runs the engine for that many seconds, and the usual single frame follows.
			Engine.Run(s);
			break;
		case "net":
			if(w.Length < 2 || (w[1] != "on" && w[1] != "off")){ Print("! usage: net on|off"); break; }
			Engine.NetworkReachable = w[1] == "on";
			break;
		case "show":
			Show();
			break;
		case "prefs":
			foreach(var e in PlayerPrefs.Entries)
				Print("  " + e.Key + " = " + e.Value);
			break;
		default:
			Print("! unknown command: " + w[0]);
			break;
		}
		// Every command that reaches here gets one frame afterwards, including usage errors and
		// unknown commands.
		Engine.Frame();
		return !Engine.QuitRequested;
	}

	static void Print(string text){
		if(Engine.Output != null)
			Engine.Output.WriteLine(text);
	}

	// The line from its n-th word on.
	static string Rest(string line, int n){
		// Each step cuts up to the next space or tab and trims, so Rest("call A B x y", 3) gives
		// "x y".
		for(int i = 0; i < n; i++)
			line = line.Substring(line.IndexOfAny(new[] { ' ', '\t' })).TrimStart();
		return line;
	}

	static bool Num(string s, out float f){
		// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's
		// locale.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// A button wired to TYPE.METHOD(ARG) on the scene's active component of TYPE.
	static void Call(string typeName, string method, string arg){
		Type type = null;
		// The search covers the assembly holding Engine for a Component type with this simple
		// name; if several match, the last one found wins.
		foreach(Type t in typeof(Engine).Assembly.GetTypes())
			if(t.Name == typeName && typeof(Component).IsAssignableFrom(t))
				type = t;
		if(type == null){ Print("! no such component type: " + typeName); return; }
		Component target = (Component)UnityEngine.Object.FindObjectOfType(type);
		if(target == null){ Print("! no active " + typeName + " in the scene"); return; }
		MethodInfo m = null;
		foreach(MethodInfo c in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
			if(c.Name == method && (m == null || c.GetParameters().Length == (arg == null ? 0 : 1)))
				m = c;
		if(m == null){ Print("! " + typeName + " has no public method " + method); return; }
		// The call goes through an EventDelegate by method name, the same way the lobby's buttons
		// are wired, and only its first parameter is filled.
		EventDelegate d = new EventDelegate((MonoBehaviour)target, method);
		ParameterInfo[] ps = m.GetParameters();
		if(ps.Length > 0){
			if(arg == null){ Print("! " + typeName + "." + method + " needs a " + ps[0].ParameterType.Name); return; }
			object v = Arg(arg, ps[0].ParameterType);
			if(v == null){ Print("! cannot make a " + ps[0].ParameterType.Name + " of '" + arg + "'"); return; }
			d.parameters[0].obj = v;
		}
		d.Execute();
	}

	static object Arg(string arg, Type type){
		// ARG is converted by the parameter's type. A string passes through, a GameObject is found
		// by name or else created, a UILabel is a new inactive label holding ARG as its text, and
		// other components are looked up on the named object. Enums and convertible types are
		// parsed, and any failure gives null.
		if(type == typeof(string))
			return arg;
		if(type == typeof(GameObject))
			return GameObject.Find(arg) ?? new GameObject(arg);
		if(type == typeof(UILabel)){
			GameObject go = new GameObject("Label");
			go.SetActive(false);
			UILabel l = go.AddComponent<UILabel>();
			l.text = arg;
			return l;
		}
		if(typeof(Component).IsAssignableFrom(type)){
			GameObject go = GameObject.Find(arg);
			return go != null ? go.GetComponent(type) : null;
		}
		try {
			if(type.IsEnum)
				return Enum.Parse(type, arg, true);
			return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		} catch(Exception){
			return null;
		}
	}

	// The K-th active object named NAME that has a UIButton gets clicked, unless a shown lock
	// (an active child with a collider) covers it and takes the touch.
	static void Press(string name, int k){
		// n keeps the requested K for the error message, because the loop counts k down by one for
		// each matching button.
		int n = k;
		foreach(GameObject go in Active())
			if(go.name == name && go.GetComponent<UIButton>() != null && --k == 0){
				// Only direct children are checked. Any active child with a BoxCollider, such as a
				// lock made by LobbyLock, stops the click.
				foreach(Transform c in go.transform)
					if(c.gameObject.activeSelf && c.GetComponent<BoxCollider>() != null){
						Print("! button " + name + " is covered by " + c.name);
						return;
					}
				go.SendMessage("OnClick");
				return;
			}
		Print("! no active button " + name + (n > 1 ? " #" + n : ""));
	}

	static IEnumerable<GameObject> Active(){
		List<GameObject> all = new List<GameObject>();
		// The walk runs over a copy of the root list.
		foreach(GameObject root in new List<GameObject>(Engine.Roots))
			Walk(root.transform, all, null, null);
		return all;
	}

	static void Walk(Transform t, List<GameObject> all, List<string> lines, string path){
		// An inactive object ends its branch, so nothing under a hidden box is listed or pressed.
		if(t == null || !t.gameObject.activeInHierarchy)
			return;
		path = path == null ? t.name : path + "/" + t.name;
		// The object is added before Looks runs, so Looks' count of same-named buttons includes
		// the object itself. The first such button gets k = 1 and prints as a plain "(button)".
		all.Add(t.gameObject);
		if(lines != null)
			lines.Add(path + Looks(t.gameObject, all));
		for(int i = 0; i < t.childCount; i++)
			Walk(t.GetChild(i), all, lines, path);
	}

	// What the player sees of an object: label text, sprite name, animation clip.
	// Buttons are marked with the K that `press NAME K` takes.
	static string Looks(GameObject go, List<GameObject> before){
		StringBuilder sb = new StringBuilder();
		if(go.GetComponent<UIButton>() != null){
			int k = 0;
			foreach(GameObject o in before)
				if(o.name == go.name && o.GetComponent<UIButton>() != null)
					k++;
			sb.Append(k > 1 ? "  (button " + k + ")" : "  (button)");
		}
		UILabel l = go.GetComponent<UILabel>();
		if(l != null) sb.Append("  \"" + Flat(l.text) + "\"");
		tk2dTextMesh tm = go.GetComponent<tk2dTextMesh>();
		if(tm != null) sb.Append("  \"" + Flat(tm.text) + "\"");
		UISprite s = go.GetComponent<UISprite>();
		if(s != null && !string.IsNullOrEmpty(s.spriteName)) sb.Append("  [" + s.spriteName + "]");
		tk2dSprite ts = go.GetComponent<tk2dSprite>();
		if(ts != null && !string.IsNullOrEmpty(ts.SpriteName)) sb.Append("  [" + ts.SpriteName + "]");
		tk2dSpriteAnimator a = go.GetComponent<tk2dSpriteAnimator>();
		// A clip that is set but not playing is marked as stopped.
		if(a != null && !string.IsNullOrEmpty(a.ClipName)) sb.Append("  <" + a.ClipName + (a.Playing ? "" : " stopped") + ">");
		// Where it stands in its parent, so the front panel of the queue can be told apart.
		Vector3 p = go.transform.localPosition;
		// A position at the origin is left out; any other is rounded to two decimals, so (1.5,
		// -0.333) prints as @1.5,-0.33.
		if(p.x != 0 || p.y != 0) sb.Append("  @" + p.x.ToString("0.##", CultureInfo.InvariantCulture) + "," + p.y.ToString("0.##", CultureInfo.InvariantCulture));
		return sb.ToString();
	}

	static string Flat(string s){
		// Keeps each object on one line of output: carriage returns are dropped and newlines are
		// shown as \n.
		return s == null ? "" : s.Replace("\r", "").Replace("\n", "\\n");
	}

	static void Show(){
		List<string> lines = new List<string>();
		List<GameObject> all = new List<GameObject>();
		foreach(GameObject root in new List<GameObject>(Engine.Roots))
			Walk(root.transform, all, lines, null);
		foreach(string l in lines)
			Print("  " + l);
		// The listing ends with the names in Engine.LoadedLevels, joined by commas.
		Print("  levels: " + string.Join(", ", Engine.LoadedLevels));
	}
}
