/*
 * Tests camera following and the UI scale tween, stepping frames and comparing positions and
 * scales within 1e-3. Place computes where a camera should sit to look at a target from an
 * elevation angle and distance. The scale tests derive each expected value from the ease curves at
 * fractions of a leg.
 */
using System;
using ArtHelper;
using UnityEngine;
using Xunit;

public class TweenCameraTests : EngineTest
{
	/// <summary>
	/// The camera rises by sin(angle)·distance and moves back along -z by cos(angle)·distance; for
	/// 55° and 8 this is about 6.55 up and 4.59 back.
	/// </summary>
	static Vector3 Place(Vector3 target, float angle, float distance) =>
		target + new Vector3(0f, MathF.Sin(angle * Mathf.Deg2Rad), -MathF.Cos(angle * Mathf.Deg2Rad)) * distance;

	[Fact]
	public void PaintingTestCharacter_CameraFollowsRoleAt55DegreesAndDistance8()
	{
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		GameObject role = new GameObject("Role");
		role.transform.position = new Vector3(1f, 0f, 2f);
		PaintingTestCharacter painter = new GameObject("Painter").AddComponent<PaintingTestCharacter>();
		painter.mainCam = cam;
		painter.role = role;

		Frames(1);
		Near(Place(role.transform.position, 55f, 8f), cam.transform.position);
		Near((role.transform.position - cam.transform.position).normalized, cam.transform.forward);

		role.transform.position = new Vector3(-3f, 1f, 5f);
		Frames(1);
		Near(Place(role.transform.position, 55f, 8f), cam.transform.position);
		Near((role.transform.position - cam.transform.position).normalized, cam.transform.forward);
	}

	[Fact]
	public void CameraControl_SmoothEasesTowardItsPlaceAndInactiveStays()
	{
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		GameObject role = new GameObject("Role");
		PaintingTestCharacter painter = new GameObject("Painter").AddComponent<PaintingTestCharacter>();
		painter.mainCam = cam;
		painter.role = role;
		Frames(1);

		Singleton<CameraControl>.Instance.FollowLookAt(role, true, 8f);
		Vector3 from = cam.transform.position;
		role.transform.position = new Vector3(0f, 0f, 10f);
		Vector3 place = Place(role.transform.position, 55f, 8f);
		Frames(1);
		// With smoothing, one frame covers a tenth of the remaining way; after 200 frames 0.9^200
		// is well inside the tolerance.
		Near(Vector3.Lerp(from, place, 0.1f), cam.transform.position);
		Near((role.transform.position - cam.transform.position).normalized, cam.transform.forward);
		Frames(200);
		Near(place, cam.transform.position);

		// Once inactive, the camera stays put even though the role moves.
		Singleton<CameraControl>.Instance.active = false;
		role.transform.position = Vector3.zero;
		Frames(1);
		Near(place, cam.transform.position);
	}

	[Fact]
	public void UIScaleAnimation_LoopsMaxToMinAndBackUntilDisabled()
	{
		GameObject go = new GameObject("Button");
		go.transform.localScale = new Vector3(2f, 2f, 2f);
		go.AddComponent<UIScaleAnimation>();
		// Adding the component resets the scale of 2 to the tween's 1 at once.
		Near(1f, go.transform.localScale.x);

		// InOutSine at a third of the way is a quarter of the change.
		Frames(15);
		// Each half of the loop takes 45 frames: 1 down to 0.75 by frame 45, back up by frame 90,
		// and down again with no pause, hence 0.9375 at frame 105.
		Near(1f - 0.25f * 0.25f, go.transform.localScale.x);
		Frames(30);
		Near(0.75f, go.transform.localScale.x);
		Frames(15);
		Near(0.75f + 0.25f * 0.25f, go.transform.localScale.y);
		Frames(45);
		Near(1f - 0.25f * 0.25f, go.transform.localScale.z);

		// Disabling the object puts the scale back to 1 and stops the loop, as the next 10 frames
		// show.
		go.SetActive(false);
		Near(1f, go.transform.localScale.x);
		Frames(10);
		Near(1f, go.transform.localScale.x);
	}

	[Fact]
	public void UIScaleAnimation_FirstAnimationThenIntervalBeforeEachLoop()
	{
		GameObject go = new GameObject("Button");
		UIScaleAnimation anim = go.AddComponent<UIScaleAnimation>();
		anim.SetTweenPara(0.5f, 1f, 0.6f, 0.2f, first_ani: true);
		go.SetActive(false);
		// Re-enabling starts the first animation from 0.6.
		go.SetActive(true);
		Near(0.6f, go.transform.localScale.x);

		// OutQuint a fifth of the way is 1 - 0.8^5 of the change.
		Frames(5);
		Near(0.6f + 0.4f * (1f - MathF.Pow(0.8f, 5f)), go.transform.localScale.x);
		// The first animation lasts 25 frames; later legs last 30 frames each, with a 10-frame
		// interval before each loop.
		Frames(20);
		Near(1f, go.transform.localScale.x);

		// 0.2 s interval, then a third of the way down.
		Frames(20);
		Near(0.875f, go.transform.localScale.x);
		Frames(20);
		Near(0.5f, go.transform.localScale.x);

		// The next loop waits the interval again.
		Frames(30 + 10);
		Near(1f, go.transform.localScale.x);
		Frames(20);
		// Twenty frames are two thirds of a 30-frame leg; InOutSine there gives three quarters of
		// the 0.5 drop, so 0.625.
		Near(0.625f, go.transform.localScale.x);
	}
}
