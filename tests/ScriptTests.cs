/*
 * Each test starts from an empty scene with no saved preferences, since xUnit builds a new
 * instance per test and the constructor deletes the preferences file and resets Engine. Helpers
 * drive input the way the host does: they set touches, axes, keys or clicks and then run
 * Engine.Frame. The facts then check the scripts' effects against worked numbers: camera orbit,
 * zoom and clamps, the bullet and its explosion, the follower, the menu buttons and the ad label.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScriptTests {
	public ScriptTests() {
		File.Delete("PlayerPrefs.txt");
		Engine.Reset();
	}

	/// <summary>
	/// Passes when the two points are within 0.01 of each other, which absorbs float rounding in
	/// the rotation maths; the actual vector becomes the failure message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(System.Numerics.Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

	static float Length(Vector3 v) => ((System.Numerics.Vector3)v).Length();

	/// <summary>
	/// Runs two frames, first the Began touch and then the Moved one; the Moved touch stays in
	/// Input.touches afterwards until a caller replaces it.
	/// </summary>
	static void Swipe(Vector2 from, Vector2 to) {
		Input.touches = new[] { new Touch { position = from, phase = TouchPhase.Began } };
		Engine.Frame();
		Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Moved } };
		Engine.Frame();
	}

	static void Pinch(float from, float to) {
		// The first finger sits at the origin and the second at (to, 0) after moving by to - from,
		// so their spacing went from `from` to `to` this frame; Pinch(2, 4) widens it by 2 pixels.
		Input.touches = new[] { new Touch(), new Touch { position = new Vector2(to, 0), deltaPosition = new Vector2(to - from, 0) } };
		Engine.Frame();
	}

	static SmoothLookAt Camera(Transform target) {
		var look = new GameObject("Camera").AddComponent<SmoothLookAt>();
		look.target = target;
		return look;
	}

	static menu Menu() {
		var m = new GameObject("Menu").AddComponent<menu>();
		m.soundText = new GameObject("SoundText").AddComponent<Text>();
		m.musicText = new GameObject("MusicText").AddComponent<Text>();
		m.MenuAudio = new GameObject("MenuAudio");
		// Runs one frame so that Start has run before the caller reads the labels.
		Engine.Frame();
		return m;
	}

	[Fact]
	public void OrbitAndSwipeTurnTheCamera() {
		var heli = new GameObject("Apache").transform;
		heli.position = new Vector3(1, 2, 3);
		var look = Camera(null);
		var body = look.gameObject.AddComponent<Rigidbody>();
		look.transform.rotation = Quaternion.Euler(10, 20, 0);
		Engine.Frame();
		Assert.True(body.freezeRotation);
		Assert.Equal(Vector3.zero, look.transform.position);
		look.target = heli;
		Engine.Frame();
		// One frame after the target is set, the camera sits 12.5 behind the heli along its
		// angles, with the yaw 0.3 below the starting 20.
		Near(Quaternion.Euler(10, 19.7f, 0) * new Vector3(0, 0, -12.5f) + heli.position, look.transform.position);
		// The Began frame drifts 0.3 back; then right by 180 pixels and down by 90: x gains 2 and
		// the drift 0.7, y gains 1.
		Swipe(new Vector2(100, 100), new Vector2(280, 10));
		Near(Quaternion.Euler(11, 22.1f, 0) * new Vector3(0, 0, -12.5f) + heli.position, look.transform.position);
	}

	[Fact]
	public void ScrollAndPinchZoom() {
		var look = Camera(new GameObject("Apache").transform);
		Input.axes["Mouse ScrollWheel"] = 1;
		Engine.Frame();
		// One scroll step brings the distance from 12.5 to 11.5, and the 2-pixel pinch then takes
		// off another 1, to 10.5.
		Assert.Equal(11.5, Length(look.transform.position), 0.01);
		Pinch(2, 4);
		Assert.Equal(10.5, Length(look.transform.position), 0.01);
	}

	[Fact]
	public void TiltReadingAtCalibrationComesBackAsDown() {
		Input.acceleration = new Vector3(0.6f, 0, -0.8f);
		var look = Camera(null);
		Engine.Frame();
		Near(new Vector3(0, 0, -1), look.getAccelerometer(new Vector3(0.6f, 0, -0.8f)));
	}

	[Theory]
	[InlineData("Container")]
	[InlineData("Untagged")]
	public void BulletHidesWhatItHitsAndExplodesForThreeSeconds(string tag) {
		var hit = new GameObject("Crate") { tag = tag };
		var shot = new GameObject("Bullet").AddComponent<bullet>();
		shot.r = new GameObject("R").transform;
		shot.prefebExplosion = new GameObject("Explosion");
		shot.transform.position = new Vector3(1, 2, 3);
		shot.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = hit });
		Assert.False(hit.activeSelf);
		Assert.False(shot.r.gameObject.activeSelf);
		var boom = GameObject.Find("Explosion(Clone)");
		Assert.Equal(new Vector3(1, 2, 3), boom.transform.position);
		// The clock goes to 2.9 s and then to 3.1 s, so the explosion must outlive the first frame
		// and be gone after the second.
		Engine.Frame(2.9f);
		Assert.True(boom);
		Engine.Frame(0.2f);
		Assert.False(boom);
	}

	[Fact]
	public void CameraFollowsTheSpawnedHelicopter() {
		var follower = new GameObject("Follower").AddComponent<folowHeli>();
		follower.transform.position = new Vector3(5, 5, 5);
		Engine.Frame();
		Assert.Equal(new Vector3(5, 5, 5), follower.transform.position);
		GameObject.Instantiate(new GameObject("Apache"), new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);
		Assert.Equal(90, follower.transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreStoredForTheNextStart() {
		var m = Menu();
		// Nothing stored yet counts as on.
		Assert.Equal("ON", m.soundText.text);
		Assert.Equal("ON", m.musicText.text);
		m.soundBtnScript();
		m.musicBtnScript();
		// Reset drops the cached preferences but keeps PlayerPrefs.txt, so the second Menu reads
		// back the switches stored before, as on a fresh start.
		Engine.Reset();
		m = Menu();
		Assert.Equal("OFF", m.soundText.text);
		Assert.Equal("OFF", m.musicText.text);
		Assert.False(m.MenuAudio.activeSelf);
		m.soundBtnScript();
		m.musicBtnScript();
		Assert.Equal("ON", m.soundText.text);
		Assert.True(m.MenuAudio.activeSelf);
		// The count restarted at Reset, so this single request comes from the second menu and its
		// two switches.
		Assert.Equal(1, AdManager.requests);
	}

	[Fact]
	public void PlayLoadsLevelOneBehindTheIndicatorAndAsksForAnAd() {
		Menu().PlayBtnScript();
		Assert.Equal(new[] { "SetActivityIndicatorStyle Large", "StartActivityIndicator", "LoadLevel 1" }, Engine.records);
		Assert.Equal(1, AdManager.requests);
	}

	[Fact]
	public void RateAndMoreOpenTheStorePages() {
		var m = Menu();
		m.rateBtnScript();
		m.moreBtnScript();
		Assert.Equal(new[] { "OpenURL https://play.google.com/store/apps/details?id=com.example.sniper.shooter", "OpenURL https://play.google.com/store/apps/developer?id=Example+Game+Studio" }, Engine.records);
	}

	[Fact]
	public void BackQuits() {
		Menu();
		Input.keysDown.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(new[] { "Quit" }, Engine.records);
	}

	[Fact]
	public void ShowAdsClickDrawsTheLabelForOneFrame() {
		new GameObject("Ads").AddComponent<showAd>();
		GUI.click = new Vector2(60, 60);
		Engine.Frame();
		Assert.Equal((new Rect(0, 0, 100, 100), "click"), GUI.label);
		Engine.Frame();
		Assert.Null(GUI.label);
	}

	[Fact]
	public void ClampAngleWrapsOnlyOneTurnThenClamps() {
		// -370 wraps once to -10, which lies inside -40..80; 790 wraps only once, to 430, and
		// stays there although it is still above 360.
		Assert.Equal(-10, SmoothLookAt.ClampAngle(-370, -40, 80));
		Assert.Equal(430, SmoothLookAt.ClampAngle(790, -1000, 1000));
	}

	[Fact]
	public void PitchAndDistanceClampsHoldAfterLongSwipeAndBigPinch() {
		var look = Camera(new GameObject("Apache").transform);
		Swipe(new Vector2(0, 0), new Vector2(0, -9000));
		// A 9000-pixel downward swipe stops the pitch at 80, and a pinch from 1 to 1000 stops the
		// distance at 10.
		Assert.Equal(80, look.transform.eulerAngles.x, 0.01);
		Pinch(1, 1000);
		Assert.Equal(10, Length(look.transform.position), 0.01);
	}
}
