using System.IO;
using ArtHelper;
using UnityEngine;
using Xunit;

public class ArtHelperTests : EngineTest
{
	[Fact]
	public void RotateCharacterSpinsRotateSpeedDegreesAFrame()
	{
		RotateCharacter spin = new GameObject("role").AddComponent<RotateCharacter>();
		spin.rotateSpeed = 5f;
		Frames(3);
		Near(15f, spin.transform.eulerAngles.y);
	}

	[Fact]
	public void FillLightManagerSendsTheReversedForwardOnlyWhenTheLightTurns()
	{
		GameObject light = new GameObject("fill");
		light.transform.rotation = Quaternion.Euler(0, 90, 0);
		light.AddComponent<FillLightManager>();
		Frames(1);
		Vector4 v = Shader.GetGlobalVector("_FillLightPos");
		Near(new Vector3(-1, 0, 0), new Vector3(v.x, v.y, v.z));
		Assert.Equal(1f, v.w);

		Shader.SetGlobalVector("_FillLightPos", new Vector4(0, 0, 0, 0));
		light.transform.position = new Vector3(5, 5, 5);
		Frames(1);
		Assert.Equal(new Vector4(0, 0, 0, 0), Shader.GetGlobalVector("_FillLightPos"));

		light.transform.rotation = Quaternion.Euler(90, 0, 0);
		Frames(1);
		v = Shader.GetGlobalVector("_FillLightPos");
		Near(new Vector3(0, 1, 0), new Vector3(v.x, v.y, v.z));
	}

	static Transform MakeFreeCamera(params GameObject[] spun)
	{
		GameObject cam = new GameObject("camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<FreeCamera>().targetGameObject = spun;
		Frames(1);
		return cam.transform;
	}

	static void Hold(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Frames(1);
		Input.SetAxis(axis, 0);
	}

	static void Keys(bool down, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
			Input.SetKey(k, down);
	}

	/// <summary>Right-drags 10 Mouse X units a frame for 10 frames, then lets the camera settle.</summary>
	static void RightDrag()
	{
		Input.SetMouseButton(1, true);
		Input.SetAxis("Mouse X", 10f);
		Frames(10);
		Input.SetAxis("Mouse X", 0f);
		Input.SetMouseButton(1, false);
		Frames(30);
	}

	[Fact]
	public void FreeCameraZoomsPansSpinsMovesAndOrbitsWithMouseAndKeys()
	{
		GameObject role = new GameObject("role");
		Transform cam = MakeFreeCamera(role);

		// The wheel zooms toward the target 10 ahead; FixedUpdate closes half the gap a frame.
		Hold("Mouse ScrollWheel", 0.2f);
		Frames(1);
		Near(-9.5f, cam.position.z);
		Input.SetMouseButton(2, true);
		Hold("Mouse Y", 1f);
		Input.SetMouseButton(2, false);
		Frames(30);
		Near(-8.55f, cam.position.z);
		Hold("Mouse ScrollWheel", 100f);
		Frames(30);
		Near(-0.1f, cam.position.z);
		Hold("Mouse ScrollWheel", -1.98f);

		// Shift+left-drag pans, a plain left-drag spins the targets, the keys move.
		Input.SetMouseButton(0, true);
		Keys(true, KeyCode.LeftShift);
		Hold("Mouse X", 1f);
		Keys(false, KeyCode.LeftShift);
		Hold("Mouse X", 3f);
		Input.SetMouseButton(0, false);
		Near(357f, role.transform.eulerAngles.y);
		Keys(true, KeyCode.W, KeyCode.RightArrow, KeyCode.E);
		Frames(5);
		Keys(false, KeyCode.W, KeyCode.RightArrow, KeyCode.E);
		Frames(30);
		Near(new Vector3(0, 0.5f, -9.5f), cam.position);

		// Right-drag orbits 0.1 degree per axis unit at distance 10.
		RightDrag();
		Near(10f, cam.eulerAngles.y);
	}

	static Touch Finger(int id, float x, float dx, TouchPhase phase = TouchPhase.Moved)
	{
		return new Touch { fingerId = id, position = new Vector2(x, 0), deltaPosition = new Vector2(dx, 0), phase = phase };
	}

	static void Pinch(params float[] spreads)
	{
		foreach (float x in spreads)
		{
			Input.SetTouches(Finger(0, 0, 0), Finger(1, x, 0));
			Frames(1);
		}
		Input.SetTouches();
		Frames(30);
	}

	[Fact]
	public void FreeCameraZoomsPansAndOrbitsWithTouches()
	{
		Transform cam = MakeFreeCamera();

		// A pinch compares its spread with the last pinch frame's: apart zooms in, together zooms out.
		Pinch(100, 200);
		Near(new Vector3(0, 0, -9f), cam.position);
		Pinch(150, 100, 50);
		Near(new Vector3(0, 0, -10.5f), cam.position);
		// A landing second finger starts the comparison (its frame zooms in); a finger held still counts where it is.
		Input.SetTouches(Finger(0, 300, 0, TouchPhase.Stationary), Finger(1, 200, 0, TouchPhase.Began));
		Frames(1);
		Input.SetTouches(Finger(0, 300, 0, TouchPhase.Stationary), Finger(1, 210, 0));
		Frames(1);
		Input.SetTouches();
		Frames(30);
		Near(new Vector3(0, 0, -10.5f), cam.position);

		// The first frame of a touch adds no delta: the camera has not moved when the second frame's FixedUpdate ran.
		Input.SetTouches(Finger(0, 0, 100), Finger(1, 100, 0), Finger(2, 200, 0));
		Frames(2);
		Assert.Equal(0f, cam.position.x, 3);
		Input.SetTouches();
		Frames(30);
		Assert.True(cam.position.x < -0.1f);

		Input.SetTouches(Finger(0, 0, 1000));
		Frames(3);
		Input.SetTouches();
		Frames(30);
		Assert.InRange(cam.eulerAngles.y, 1f, 90f);
		// Lifting the finger put the target ahead of the turned camera, so the wheel zooms along the new forward.
		float x = cam.position.x;
		Hold("Mouse ScrollWheel", 1f);
		Frames(30);
		Assert.True(cam.position.x - x > 0.05f);
	}

	[Fact]
	public void FreeCameraOnAPlainObjectTurnsTheMainCameraAllTheWay()
	{
		Transform cam = new GameObject("camera").AddComponent<Camera>().transform;
		new GameObject("rig").AddComponent<FreeCamera>();
		Frames(1);
		RightDrag();
		Near(10f, cam.eulerAngles.y);
	}

	[Fact]
	public void FreeCameraTouchOrbitsPinchesPansAndKeepsTheTargetInItsHeights()
	{
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(0, -5, 0);
		FreeCameraTouch orbit = new GameObject("camera").AddComponent<FreeCameraTouch>();
		orbit.target = target.transform;
		orbit.maxY = 10f;
		Frames(1);
		Assert.Equal(0f, target.transform.position.y);

		// One finger: 5 degrees of yaw a frame per axis unit.
		Input.SetTouches(Finger(0, 0, 0));
		Input.SetAxis("Mouse X", 1f);
		Frames(2);
		Input.SetAxis("Mouse X", 0f);
		Near(10f, orbit.transform.eulerAngles.y);

		// Two fingers: a spread grown by 8 pixels or more zooms in 0.5; a steady spread pans, within maxY.
		Input.SetTouches(Finger(0, 0, 0), Finger(1, 100, 0));
		Frames(1);
		Assert.Equal(9.5f, orbit.distance);
		Input.SetAxis("Mouse Y", 100f);
		Frames(1);
		Assert.Equal(9.5f, orbit.distance);
		Assert.Equal(10f, target.transform.position.y);
		Near(target.transform.position + Quaternion.Euler(0, 10, 0) * new Vector3(0, 0, -9.5f), orbit.transform.position);
	}

	[Fact]
	public void CaptureScreenWritesAPngOfSuperSizeTimesTheScreenAboveTheDataFolder()
	{
		Screen.width = 40;
		Screen.height = 30;
		new GameObject("capture").AddComponent<CaptureScreen>().superSzie = 2;
		Input.SetKey(KeyCode.C, true);
		Frames(2);

		string[] shots = Directory.GetFiles(TempDir, "*.png");
		Assert.Single(shots);
		byte[] png = File.ReadAllBytes(shots[0]);
		Assert.Equal(80, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		Assert.Equal(60, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		Assert.Contains("截图成功，图片存放在:" + TempDir + "/" + Path.GetFileName(shots[0]), Log);
	}

	[Fact]
	public void OnTriggerActivatesItsObject()
	{
		GameObject hidden = new GameObject("hidden");
		hidden.SetActive(false);
		GameObject trigger = new GameObject("trigger");
		trigger.AddComponent<OnTrigger>().Object = hidden;
		Frames(1);
		trigger.SendMessage("OnTriggerEnter");
		Assert.True(hidden.activeSelf);
	}

	[Fact]
	public void SetCanvasBoundsResetsThePanelOffsetsWhenTheSafeAreaChanges()
	{
		GameObject go = new GameObject("panel");
		RectTransform panel = go.AddComponent<RectTransform>();
		panel.offsetMin = new Vector2(10, 10);
		go.AddComponent<SetCanvasBounds>();
		Frames(1);
		Assert.Equal(Vector2.zero, panel.offsetMin);
		Assert.Equal(Vector2.zero, panel.offsetMax);

		panel.offsetMax = new Vector2(-20, -20);
		Frames(1);
		Assert.Equal(new Vector2(-20, -20), panel.offsetMax);
		Screen.width = 800;
		Frames(1);
		Assert.Equal(Vector2.zero, panel.offsetMax);
	}
}
