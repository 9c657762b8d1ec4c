// Does Unity's part: builds the scene from the scripts in src/, then runs frames and feeds input.
using System;
using UnityEngine;
using UnityEngine.UI;

class Program {
	static Transform heli, cam, follower;
	static menu m;

	static void Main() {
		// The stub's Instantiate adds a second object named "Apache(Clone)" at (0, 5, 0), turned
		// 45 degrees, while the original "Apache" also stays in the scene.
		heli = GameObject.Instantiate(new GameObject("Apache"), new Vector3(0, 5, 0), Quaternion.Euler(0, 45, 0)).transform;
		var look = new GameObject("Camera").AddComponent<SmoothLookAt>();
		look.gameObject.AddComponent<Rigidbody>();
		look.target = heli;
		cam = look.transform;
		follower = new GameObject("Follower").AddComponent<folowHeli>().transform;
		var container = new GameObject("Container") { tag = "Container" };
		var shot = new GameObject("Bullet").AddComponent<bullet>();
		shot.r = new GameObject("Target").transform;
		shot.prefebExplosion = new GameObject("Explosion");
		m = new GameObject("Menu").AddComponent<menu>();
		m.soundText = new GameObject("SoundText").AddComponent<Text>();
		m.musicText = new GameObject("MusicText").AddComponent<Text>();
		m.MenuAudio = new GameObject("MenuAudio");
		new GameObject("Ads").AddComponent<showAd>();
		// This is set before the first frame and never changed, so every frame sees the same tilt;
		// the reading printed below uses this same value, which ScriptTests expects back as (0, 0,
		// -1).
		Input.acceleration = new Vector3(0.6f, 0, -0.8f);

		Step("3 frames of auto-orbit", 3);
		Console.WriteLine("tilt reading at calibration: " + look.getAccelerometer(Input.acceleration));
		// Touches persist across frames because the engine clears only keys, axes and clicks after
		// each frame; the Moved touch below therefore lasts both frames, and each touch list is
		// emptied by hand.
		Input.touches = new[] { new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began } };
		Step("swipe begins");
		Input.touches = new[] { new Touch { position = new Vector2(280, 55), phase = TouchPhase.Moved } };
		Step("swipe moves right and down", 2);
		Input.touches = new Touch[0];
		Input.axes["Mouse ScrollWheel"] = 1;
		Step("scroll");
		// Two fingers 4 pixels apart, whose gap widened by 2 this frame, in the same shape as the
		// Pinch helper in ScriptTests.
		Input.touches = new[] { new Touch { position = new Vector2(0, 0) }, new Touch { position = new Vector2(4, 0), deltaPosition = new Vector2(2, 0) } };
		Step("pinch out by 2 pixels");
		Input.touches = new Touch[0];
		GUI.click = new Vector2(60, 60);
		Step("click on Show Ads");
		shot.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = container });
		Step("bullet hits the container");
		// 150 frames of 0.02 s advance the clock by 3 seconds, beyond the explosion's lifetime,
		// which ScriptTests places between 2.9 and 3.1 seconds.
		Step("3 seconds later", 150);
		m.soundBtnScript();
		m.musicBtnScript();
		Step("sound and music buttons");
		m.PlayBtnScript();
		m.rateBtnScript();
		m.moreBtnScript();
		Step("play, rate, more");
		Input.keysDown.Add(KeyCode.Escape);
		Step("Escape");
	}

	static void Step(string what, int frames = 1) {
		for (int i = 0; i < frames; i++)
			Engine.Frame();
		Console.WriteLine($"== {what}\ncamera {cam.position} {cam.eulerAngles}, distance {System.Numerics.Vector3.Distance(cam.position, heli.position)}\nfollower {follower.position} {follower.eulerAngles}, label {GUI.label}\nactive: {string.Join(", ", Engine.objects.FindAll(g => g.activeSelf).ConvertAll(g => g.name))}\nsound {m.soundText.text}, music {m.musicText.text}, MenuAudio {m.MenuAudio.activeSelf}, ads {AdManager.requests}");
	}
}
