/*
 * Drives the example app from text commands and reports what a player would see as text. Start
 * resets the host, registers scenes, points persistence at the given folder, empties the
 * saved-game list, seeds Unity's random generator and loads the Boot scene. Run splits a command
 * line and turns it into host taps, key presses, button clicks, carousel drags, dialog answers or
 * waits, stepping frames so the effect shows. Look lists the visible Text components, then
 * LookRun's view of a running game, then playing clips, the sounds and host log lines new since
 * the previous look, and any open dialog. The counters playedSeen and logSeen, kept between calls,
 * mark how far those two lists have already been reported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// The console of the example: commands in, what the player would see out.
	public static class GameConsole
	{
		/// <summary>
		/// Read positions in AudioSource.played and Host.Log; Look reports only the entries from
		/// these positions onward, then moves them to the end.
		/// </summary>
		static int playedSeen, logSeen;

		// A fresh start of the app: nothing left of a previous one but the save on disk.
		public static void Start(string dataPath, int seed = 1)
		{
			Host.Reset();
			Scenes.Register();
			Directory.CreateDirectory(dataPath);
			Host.PersistentDataPath = dataPath;
			TG_SaveLoad.savedGames = new List<TG_GameData>();
			UnityEngine.Random.InitState(seed);
			// Starting at the list's current length keeps sounds played before this start out of
			// the first look.
			playedSeen = AudioSource.played.Count;
			logSeen = 0;
			Host.LoadScene("Boot");
		}

		public static string Run(string commandLine)
		{
			// Empty entries are dropped, so runs of spaces separate words like one space; arg is
			// the second word, or "" when there is none.
			string[] w = commandLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			string arg = w.Length > 1 ? w[1] : "";
			switch (w[0].ToLowerInvariant())
			{
				case "tap":
					// With X and Y the tap lands there, read as invariant-culture floats;
					// otherwise it lands at the screen centre.
					Vector2 p = w.Length > 2 ? new Vector2(F(w[1]), F(w[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f);
					Host.Tap(p);
					Host.Step(); Host.Step();
					return "";
				case "key":
					KeyCode k;
					if (!Enum.TryParse(arg, true, out k)) return "no key " + arg;
					Host.Key(k);
					Host.Step();
					return "";
				case "click":
					Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>();
					// The first match from the end is used, so among duplicate names only the last
					// in the array is clicked; inactive, disabled or non-interactable buttons are
					// never clicked.
					for (int i = buttons.Length - 1; i >= 0; i--) // the last made is drawn on top
						if (buttons[i] is Button b && b.name == arg && b.gameObject.activeInHierarchy && b.enabled && b.interactable)
						{
							b.onClick.Invoke();
							Host.Step();
							return "";
						}
					return "no active button " + arg;
				case "swipe":
					// A finger's drag over the open carousel by N cards (negative: back), then let go: the
					// carousel's own code snaps to the nearest card.
					MonoBehaviour carousel = null;
					// If several carousels are active, the last one found is used.
					foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
						if ((m is TG_ContentScroll || m is TG_ContentScrollHostage) && m.gameObject.activeInHierarchy) carousel = m;
					// Two children are needed because one card's width is measured as the x
					// distance from child 0 to child 1.
					if (carousel == null || carousel.transform.childCount < 2) return "no carousel";
					Transform content = carousel.transform;
					Host.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f), true);
					Host.Step(); // the finger goes down
					// For example, with "swipe 1" and children at x 0 and 5, the content moves 5
					// units left, one card on; "swipe -1" moves it 5 units right.
					content.position -= new Vector3(F(arg) * (content.GetChild(1).position.x - content.GetChild(0).position.x), 0, 0);
					Host.Step(); // and lifts
					return "";
				case "answer":
					if (MobileNativeDialog.current == null) return "no dialog";
					// Only "yes", in any case, answers yes; any other word, or none, answers no.
					MobileNativeDialog.current.Answer(arg.ToLowerInvariant() == "yes");
					Host.Step();
					return "";
				case "wait":
					// Without an argument the wait is 1.
					Host.Wait(w.Length > 1 ? F(arg) : 1);
					return "";
				case "look":
					return Look();
				case "quit":
					Host.QuitRequested = true;
					return "bye";
			}
			return "unknown command: " + w[0] + " (tap [X Y] | swipe N | key NAME | click NAME | answer yes|no | wait S | look | quit)";
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same on every device locale; text that is not a
		/// number throws.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static string Look()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene: " + Host.CurrentScene);
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
				if (t.enabled && t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
					sb.AppendLine("  " + t.name + ": " + t.text.Replace("\n", " "));
			LookRun(sb);
			List<string> playing = new List<string>();
			foreach (AudioSource s in UnityEngine.Object.FindObjectsOfType<AudioSource>())
				if (s.isPlaying && s.clip != null && !s.mute) playing.Add(s.clip.name);
			sb.AppendLine("playing: " + string.Join(", ", playing));
			List<string> played = AudioSource.played;
			// If the list is now shorter than the mark, reporting starts again from its beginning
			// rather than skipping everything.
			if (playedSeen > played.Count) playedSeen = 0;
			List<string> heard = new List<string>();
			// Repeats in a row are folded together: played entries coin, coin, coin, jump become
			// "coin x3, jump"; n is the run length and i jumps past the run.
			for (int i = playedSeen, n; i < played.Count; i += n)
			{
				for (n = 1; i + n < played.Count && played[i + n] == played[i]; n++) { }
				heard.Add(n > 1 ? played[i] + " x" + n : played[i]);
			}
			sb.AppendLine("sounds since last look: " + string.Join(", ", heard));
			playedSeen = played.Count;
			// The same restart rule as for sounds, applied to the host log.
			if (logSeen > Host.Log.Count) logSeen = 0;
			for (; logSeen < Host.Log.Count; logSeen++) sb.AppendLine("host: " + Host.Log[logSeen]); // ads, notifications, store page...
			MobileNativeDialog d = MobileNativeDialog.current;
			if (d != null) sb.AppendLine("dialog: " + d.title + " - " + d.message + " (answer yes|no)");
			return sb.ToString().TrimEnd();
		}

		// During a run, what the blank art would show: the line of heroes, the fuel bar, and the sprites
		// and playing effects in view (scenery left out; a part is named by its owner).
		static void LookRun(StringBuilder sb)
		{
			TG_PlayerManager pm = TG_PlayerManager.instance;
			TG_StaticVars v = TG_StaticVars.instance;
			// Nothing is added unless a run has started and at least one hero exists.
			if (pm == null || v == null || !v.gameStarted || pm.allPlayers == null || pm.allPlayers.Count == 0) return;
			List<string> heroes = new List<string>();
			foreach (GameObject g in pm.allPlayers)
			{
				TG_CharacterController c = g.GetComponent<TG_CharacterController>();
				// Inactive heroes are skipped; "(Clone)" is cut from the name, and each state flag
				// that is set adds its own word.
				if (g.activeSelf) heroes.Add(g.name.Replace("(Clone)", "") + (c.leader ? " leads" : " follows") + (c.grounded ? "" : ", in the air")
					+ (c.bikeOn ? ", bike" : "") + (c.droneOn ? ", drone" : "") + (c.planeOn ? ", plane" : "") + (c.invincible ? ", blinks" : ""));
			}
			sb.AppendLine("heroes: " + string.Join(" | ", heroes));
			GameObject fuel = v.inGameMenuBar.sliderFuelObject;
			// The fuel line appears only while the bar is active and its image is not fully
			// transparent; a slider value of 0.37 prints "fuel: 37%".
			if (fuel.activeInHierarchy && fuel.GetComponent<Image>().color.a > 0) sb.AppendLine("fuel: " + Mathf.RoundToInt(v.inGameMenuBar.sliderFuel.value * 100) + "%");
			// Where things are, in world units from the leader's feet: x ahead, y up; and where its roof ends.
			TG_CharacterController lead = pm.mainCharControl;
			Vector3 feet = lead.groundDetector.transform.position;
			RaycastHit hit;
			// The ray goes down up to 200 units from the leader on the ground layers; the right
			// edge of the hit collider is given relative to the feet, so an edge at x 12.3 with
			// the feet at x 4.0 prints "ends +8.3 ahead".
			sb.AppendLine("roof: " + (Physics.Raycast(lead.transform.position, Vector3.down, out hit, 200, v.layerMaskGround)
				? "ends " + Offset(hit.collider.bounds.max.x - feet.x) + " ahead" : "none, a gap is under the leader"));
			Camera cam = Camera.main;
			List<(float ahead, string text)> seen = new List<(float ahead, string text)>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				Transform root = t.root;
				// UI transforms, inactive objects, anything under the camera or the foreground,
				// and untagged pieces under the ground parent are left out; tagged objects under
				// the ground parent are kept, since && binds tighter than ||.
				if (t is RectTransform || !t.gameObject.activeInHierarchy || root == cam.transform || root == v.ForegroundParent.transform
					|| root == v.GroundParent.transform && t.CompareTag("Untagged")) continue;
				SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
				ParticleSystem ps = t.GetComponent<ParticleSystem>();
				Vector3 p = cam.WorldToViewportPoint(t.position);
				// An object counts only if it has an enabled sprite or a playing particle system
				// and its position lies inside the viewport, 0 to 1 on both axes.
				if ((sr == null || !sr.enabled) && (ps == null || !ps.isPlaying) || p.x < 0 || p.x > 1 || p.y < 0 || p.y > 1) continue;
				// Children named Model or Sprite are reported under their parent's name.
				string name = ((t.name == "Model" || t.name == "Sprite") && t.parent != null ? t.parent.name : t.name).Replace("(Clone)", "");
				Vector3 d = t.position - feet;
				seen.Add((d.x, name + " " + Offset(d.x) + "/" + Offset(d.y)));
			}
			// Sorted by x offset, so things behind the leader come first.
			sb.AppendLine("in view: " + string.Join(", ", seen.OrderBy(s => s.ahead).Select(s => s.text)));
		}

		/// <summary>
		/// Values above -0.05 print with "+", so -0.04 gives "+0.0" rather than "-0.0"; -1.26 gives
		/// "-1.3".
		/// </summary>
		static string Offset(float f) { return (f <= -0.05f ? "-" : "+") + Mathf.Abs(f).ToString("0.0", CultureInfo.InvariantCulture); }
	}
}
