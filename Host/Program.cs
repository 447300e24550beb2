/*
 * Reads commands from standard input one line at a time, skipping blank lines and lines starting
 * with "#", and runs each through Run; an exception is printed and reading goes on. Frames always
 * advance the engine by FRAME_TIME, and Frame sleeps so they run no faster than real time, using
 * frameDue and the stopwatch, which Run's paused wait also resets. Input ends in
 * OnApplicationPause(true), unless the game is already paused, and then Engine.Quit.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host does the engine's part: it opens Transition, runs frames in real time and turns the
/// commands read from standard input into clicks, taps, key presses and pauses.
/// </summary>
public static class Program {
	public const float FRAME_TIME = 1f / 30f;

	static Stopwatch clock = Stopwatch.StartNew();
	/// <summary>
	/// Clock time in seconds at which the last frame was due.
	/// </summary>
	static double frameDue;
	static bool paused;	// 一時停止中はフレームを進めない

	public static int Main () {
		Scenes.Register();
		Engine.LoadScene("Transition");
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if(line == "" || line.StartsWith("#")) continue;
			try {
				Run(line);
			} catch(Exception e) {
				Engine.Print("exception " + e);
			}
		}
		// 端末と同じく、アプリを閉じる前にバックグラウンドへ送る
		if(!paused) Engine.Broadcast("OnApplicationPause", true);
		// Writes PlayerPrefs before the program exits.
		Engine.Quit();
		return 0;
	}

	static void Run (string line) {
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		// With no space, arg is null, so a bare "show" prints the whole scene.
		string arg = space < 0 ? null : line.Substring(space + 1).Trim();
		switch(command) {
		case "click": Host.Click(arg); break;
		case "tap": Host.Tap(arg); break;
		// An unknown key name throws, and Main prints the exception.
		case "key": Input.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
		case "pause":
			Engine.Broadcast("OnApplicationPause", true);
			paused = true;
			return;
		case "resume":
			// The paused flag is cleared before the broadcast, then the command falls through to
			// one frame.
			paused = false;
			Engine.Broadcast("OnApplicationPause", false);
			break;
		case "show": Host.Show(arg); return;
		case "quit": Engine.quit = true; return;
		case "wait":
			// Invariant culture, so "0.5" parses the same whatever the locale.
			float seconds = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
			if(paused) {
				Thread.Sleep((int)(seconds * 1000));
				// Resets the pacing so the next frame is timed from the end of the sleep.
				frameDue = clock.Elapsed.TotalSeconds;
				return;
			}
			// Rounded to frames: "wait 1" runs 30 frames, "wait 0.01" runs none.
			for(int i = (int)Math.Round(seconds / FRAME_TIME); i > 0 && !Engine.quit; i--) Frame();
			return;
		default: Engine.Print("unknown " + line); return;
		}
		// Click, tap, key and resume each get one frame so their effects run.
		Frame();
	}

	/// <summary>
	/// One frame, paced to real time.
	/// </summary>
	static void Frame () {
		// When behind, the due time jumps to now instead of running a burst to catch up: due 1.0
		// at clock 1.2 gives 1.2 and no sleep.
		frameDue = Math.Max(frameDue + FRAME_TIME, clock.Elapsed.TotalSeconds);
		int sleep = (int)((frameDue - clock.Elapsed.TotalSeconds) * 1000);
		if(sleep > 0) Thread.Sleep(sleep);
		// The game always sees FRAME_TIME, however long the frame really took.
		Engine.Frame(FRAME_TIME);
	}
}
