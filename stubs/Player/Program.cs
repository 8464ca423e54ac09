// Stand-in for the Unity player that hosts the client: it builds the first scene, runs the
// frames in real time and turns typed lines into taps (see README.md for the lines); it ends
// when the program quits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Boot
	{
		// The persistent managers of the first scene, one object each.
		static readonly Type[] managers = {
			typeof(ThreadControl), typeof(LockScene), typeof(EnergyCount), typeof(SoundManager), typeof(ThongBao),
			typeof(Toat), typeof(Toat2), typeof(App360Plugin), typeof(PluginAPI), typeof(LoadAssetFromAssetBundle)
		};

		public static void Start(string firstScene)
		{
			foreach (Type t in managers) {
				GameObject go = new GameObject(t.Name);
				go.AddComponent(t);
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			PlayerLoop.Tick(0);
			LockScene.Instance.LoadLevel(firstScene);
			PlayerLoop.Tick(0);
		}

		/// <summary>
		/// Unlike Unity's GameObject.Find, which finds only active objects, this also matches
		/// inactive ones, listing active ones first; "Label#2" picks the second match, and a number
		/// past the count gives null.
		/// </summary>
		public static GameObject Find(string name)
		{
			int k = 1;
			int hash = name.LastIndexOf('#');
			if (hash > 0) {
				k = int.Parse(name.Substring(hash + 1));
				name = name.Substring(0, hash);
			}
			List<GameObject> found = PlayerLoop.Objects.Where(o => o != null && o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).ToList();
			return k <= found.Count ? found[k - 1] : null;
		}

		// A tap on a button wired to `method` of the object (SendMessage converts the argument).
		public static void Tap(GameObject go, string method, string arg)
		{
			if (arg == null)
				go.SendMessage(method);
			else
				go.SendMessage(method, arg);
		}

		public static string Look()
		{
			StringWriter w = new StringWriter();
			w.WriteLine("scene: " + LockScene.currentScreen);
			foreach (GameObject o in PlayerLoop.Objects) {
				if (o == null || !o.activeInHierarchy)
					continue;
				List<string> parts = new List<string>();
				foreach (tk2dTextMesh t in o.GetComponents<tk2dTextMesh>())
					if (!string.IsNullOrEmpty(t.text))
						parts.Add("\"" + t.text + "\"");
				foreach (tk2dBaseSprite s in o.GetComponents<tk2dBaseSprite>())
					if (!string.IsNullOrEmpty(s.CurrentSpriteName))
						parts.Add("[" + s.CurrentSpriteName + "]");
				if (parts.Count > 0 || o.transform.parent == null)
					w.WriteLine(Path(o) + " " + string.Join(" ", parts));
			}
			return w.ToString();
		}

		static string Path(GameObject o)
		{
			return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string scene = "MSplash";
			string data = "playerdata";
			bool server = true;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--data")
					data = args[++i];
				else if (args[i] == "--no-server")
					server = false;
				else
					scene = args[i];
			}
			Application.persistentDataPath = System.IO.Path.GetFullPath(data);
			Directory.CreateDirectory(Application.persistentDataPath);
			if (server)
				new GameServer.Server(Config.serverPort).Start();

			BlockingCollection<string> lines = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.Add("quit");
			}) { IsBackground = true }.Start();

			Boot.Start(scene);
			DateTime last = DateTime.Now;
			DateTime waitUntil = DateTime.MinValue;
			while (true) {
				// Frames come about every 33 ms plus each frame's own work, ticked with the real
				// elapsed seconds, whereas Unity's player paces frames by its frame-rate and vsync
				// settings.
				Thread.Sleep(33);
				DateTime now = DateTime.Now;
				PlayerLoop.Tick((float)(now - last).TotalSeconds);
				last = now;
				if (Application.QuitRequested)
					break;
				if (now < waitUntil || !lines.TryTake(out string cmd))
					continue;
				string[] w = cmd.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				try {
					if (w.Length == 0)
						continue;
					if (w[0] == "quit")
						break;
					if (w[0] == "look")
						Console.Write(Boot.Look());
					else if (w[0] == "wait")
						waitUntil = now.AddSeconds(double.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
					else if (w[0] == "type")
						Boot.Find(w[1]).GetComponent<tk2dUITextInput>().Text = w.Length > 2 ? w[2] : "";
					else if (w.Length > 1)
						Boot.Tap(Boot.Find(w[0]), w[1], w.Length > 2 ? w[2] : null);
					else
						Console.WriteLine("? " + cmd);
				} catch (Exception e) {
					Console.WriteLine("? " + cmd + ": " + (e.InnerException ?? e).Message);
				}
			}
			Environment.Exit(0);
		}
	}
}
