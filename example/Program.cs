using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays one match with the computer giant. Arguments: player count (default 2) and
/// giant (default ARIZONA).
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Engine.Reset("PlayerSelect");
		PlayersController.playersAmount = args.Length > 0 ? int.Parse(args[0]) : 2;
		new GameObject("PlayersController").AddComponent<PlayersController>();
		GiantController.giantName = args.Length > 1 ? args[1] : "ARIZONA";
		CPUcontroller.cpu = true;
		Console.WriteLine($"benis: {PlayersController.playersAmount} players against {GiantController.giantName}, the computer's hoof");
		Match match = Match.Build();
		for(int frame = 1; SceneManager.GetActiveScene().name == "benis" && frame <= 60 * 600; frame++) {
			Players(frame / 60f);
			match.Frame();
			if(frame % 60 == 0) {
				SpawnController s = match.spawn;
				Console.WriteLine($"{frame / 60,4} s  score {s.velvetScore,3}  lives {s.lives} {s.olives} {s.slives}");
			}
		}
		Console.WriteLine("loaded: " + SceneManager.GetActiveScene().name);
	}

	static readonly KeyCode[,] mashKeys = { { KeyCode.A, KeyCode.D }, { KeyCode.LeftArrow, KeyCode.RightArrow }, { KeyCode.Keypad4, KeyCode.Keypad6 } };

	/// <summary>
	/// The people at the keyboard: each small player walks on its own axes, turning now and then,
	/// and mashes its two keys, which gets it up after a fall.
	/// </summary>
	static void Players(float time) {
		for(int p = 0; p < 3; p++) {
			string axis = p == 0 ? "" : (p + 1).ToString();
			Input.SetAxis("Horizontal" + axis, (float)Math.Round(Math.Sin(time * 0.8f + p * 2)));
			Input.SetAxis("Vertical" + axis, (float)Math.Round(Math.Cos(time * 0.6f + p)));
			Input.Release(mashKeys[p, 0]);
			Input.Release(mashKeys[p, 1]);
			Input.Press(mashKeys[p, (int)(time * 6) % 2]);
		}
	}
}
