/*
 * Tests the tooltip, the on-screen joystick and the alert dialog, each built under a root UI
 * created as GameMain creates it. Helpers add child components and fill a PropsProxy with named
 * references, as a scene would. Joystick and alert callbacks append to m_Events, so the tests can
 * compare the order of events. Dispose resets the joystick's static callbacks and its enable flag,
 * because they would otherwise carry over into the next test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests : EngineTest
{
	static readonly PointerEventData Pointer = new PointerEventData(null);
	readonly List<string> m_Events = new List<string>();

	public override void Dispose()
	{
		UIJoyStick.Destroy();
		UIJoyStick.enable = true;
		base.Dispose();
	}

	/// <summary>GameMain's object with the root UI instantiated under it, as GameMain does.</summary>
	static void InitRoot(float scale)
	{
		// GameContext.root is set first, because InitRootUI instantiates the prefab under it.
		GameContext.root = new GameObject("GameMain");
		GameObject prefab = new GameObject("UIRoot");
		prefab.AddComponent<Camera>();
		// The root's scale is set on the prefab; the tooltip tests use 2.
		prefab.transform.localScale = Vector3.one * scale;
		UIRoot.InitRootUI(prefab);
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		c.transform.SetParent(parent.transform, false);
		return c;
	}

	/// <summary>References set on the object's PropsProxy, as a scene sets them.</summary>
	static void Props(GameObject go, params (string name, Object value)[] refs)
	{
		// Each tuple becomes a named Prop, so the component under test can look up its parts by
		// name.
		go.AddComponent<PropsProxy>().props.AddRange(refs.Select(r => new PropsProxy.Prop { name = r.name, value = r.value }));
	}

	static ToolTipText MakeToolTip()
	{
		// The root scale of 2 and an 800×600 screen feed into the tooltip's expected positions.
		InitRoot(2);
		Screen.width = 800;
		Screen.height = 600;
		RectTransform rect = new GameObject("ToolTipText").AddComponent<RectTransform>();
		rect.sizeDelta = new Vector2(100, 40);
		Props(rect.gameObject, ("Text", Child<Text>(rect, "Text").gameObject));
		return rect.gameObject.AddComponent<ToolTipText>();
	}

	[Fact]
	public void PressedHandlerShowsItsToolTipBesideThePointerAndReleaseHidesIt()
	{
		ToolTipText tip = MakeToolTip();
		// With tweenMove off, the tip is placed at once instead of easing in.
		tip.tweenMove = false;
		ToolTipHandler handler = new GameObject("Skill").AddComponent<ToolTipHandler>();
		handler.args = "冷却 3 秒";
		Input.mousePosition = new Vector3(100, 100, 0);

		handler.OnPointerDown(Pointer);
		Frames(1);
		Assert.True(tip.gameObject.activeSelf);
		Assert.Equal("冷却 3 秒", tip.TooltipText.text);
		Assert.Equal(new Vector2(75, 75), tip.m_Rect.anchoredPosition);

		handler.OnPointerUp(Pointer);
		Frames(1);
		Assert.False(tip.gameObject.activeSelf);
	}

	[Fact]
	public void ToolTipGoesLeftOfThePointerOnTheRightHalfClampedAndEasesThere()
	{
		ToolTipText tip = MakeToolTip();
		// The pointer sits on the right half of the screen, so the tip opens to its left, starting
		// at (90, 104) and easing to its clamped spot over 60 frames.
		tip.ShowToolTip(true, new Vector3(700, 590, 0));
		Frames(1);
		Near(new Vector3(90, 104, 0), tip.m_Rect.localPosition);
		Frames(60);
		Near(new Vector3(225, 260, 0), tip.m_Rect.localPosition);
	}

	[Fact]
	public void ReleaseDuringADragKeepsTheToolTipUntilTheDragEndsAndAWaitDelaysIt()
	{
		ToolTipText tip = MakeToolTip();
		ToolTipHandler handler = new GameObject("Item").AddComponent<ToolTipHandler>();
		// Without args, the handler shows the text that the inspector gave it.
		typeof(ToolTipHandler).GetField("m_Text", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, "道具");
		handler.OnPointerDown(Pointer);
		Assert.Equal("道具", tip.TooltipText.text);
		handler.OnBeginDrag(Pointer);
		// A release during a drag leaves the tip open; only the end of the drag hides it.
		handler.OnPointerUp(Pointer);
		Assert.True(tip.gameObject.activeSelf);
		handler.OnEndDrag(Pointer);
		Assert.False(tip.gameObject.activeSelf);

		// The 0.1 s wait keeps the tip hidden for 3 frames, and it shows by frame 6.
		tip.ShowToolTip(true, Vector3.zero, 0.1f, "稍后");
		Frames(3);
		Assert.False(tip.gameObject.activeSelf);
		Frames(3);
		Assert.True(tip.gameObject.activeSelf);
	}

	UIJoyStick MakeJoyStick()
	{
		InitRoot(1);
		new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject go = new GameObject("JoyStick");
		Image bg = Child<Image>(go.transform, "Bg");
		bg.transform.localPosition = new Vector3(100, 100, 0);
		RectTransform area = Child<RectTransform>(go.transform, "Area");
		// The area is centred on the background at (100, 100) and measures 200×200, so a touch at
		// (130, 140) lands inside it, 50 units from the centre.
		area.localPosition = bg.transform.localPosition;
		area.sizeDelta = new Vector2(200, 200);
		Props(go, ("JoyStickBg", bg), ("JoyStickCheck", Child<Image>(bg, "Check")), ("JoyStickArrow", Child<Image>(bg, "Arrow")), ("JoyStickArea", area.gameObject));
		// Directions are formatted to one decimal, so the expected event lists can compare them as
		// strings.
		UIJoyStick.evtStart = (x, y) => m_Events.Add($"start {x:0.0} {y:0.0}");
		UIJoyStick.evtDir = (x, y) => m_Events.Add($"dir {x:0.0} {y:0.0}");
		UIJoyStick.evtEnd = () => m_Events.Add("end");
		UIJoyStick.doubleStart = () => m_Events.Add("double");
		return go.AddComponent<UIJoyStick>();
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		// SetTouches replaces the whole touch list, and one frame lets the stick read it.
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
		Frames(1);
	}

	[Fact]
	public void TouchInTheAreaDragsTheKnobWithinItsRadiusAndEndResetsIt()
	{
		UIJoyStick stick = MakeJoyStick();
		Transform knob = stick.GetComponent<PropsProxy>().Get<Image>("JoyStickCheck").transform;
		// After these 30 frames the stick has emitted one end event before any touch, which is why
		// each expected list begins with "end".
		Frames(30);
		// The offset (30, 40) has length 50, giving direction (0.6, 0.8), and the knob sits at
		// that offset.
		Touch(130, 140, TouchPhase.Began);
		Assert.Equal(1f, stick.GetComponent<CanvasGroup>().alpha);
		Near(new Vector3(30, 40, 0), knob.localPosition);
		// The offset (-300, 400) has length 500, giving direction (-0.6, 0.8); the knob is clamped
		// to 70 along it, at (-42, 56).
		Touch(-200, 500, TouchPhase.Moved);
		Near(new Vector3(-42, 56, 0), knob.localPosition);
		Touch(-200, 500, TouchPhase.Ended);

		Assert.Equal(new[] { "end", "start 0.6 0.8", "dir -0.6 0.8", "end" }, m_Events);
		Assert.Equal(Vector3.zero, knob.localPosition);
		Assert.Equal(0.3f, stick.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void OnlyEnabledTouchesInTheAreaStartAndTwoQuickStartsAreADoubleStart()
	{
		MakeJoyStick();
		Frames(30);
		// This touch falls outside the area, and the next one comes while the stick is disabled,
		// so neither starts a drag.
		Touch(500, 500, TouchPhase.Began);
		UIJoyStick.enable = false;
		Touch(130, 140, TouchPhase.Began);
		UIJoyStick.enable = true;
		Touch(130, 140, TouchPhase.Began);
		Touch(130, 140, TouchPhase.Ended);
		// A second start soon after the previous one emits "double" before its start.
		Touch(130, 140, TouchPhase.Began);

		Assert.Equal(new[] { "end", "start 0.6 0.8", "end", "double", "start 0.6 0.8" }, m_Events);
	}

	[Fact]
	public void OnlyTheDraggingFingerMovesTheStickAndDisablingItEndsTheDrag()
	{
		UIJoyStick stick = MakeJoyStick();
		Frames(30);
		Touch(130, 140, TouchPhase.Began);
		// The first finger stays still while finger 1 moves far away, and no dir event follows, so
		// only the first finger drives the stick.
		Input.SetTouches(new Touch { position = new Vector2(130, 140), phase = TouchPhase.Stationary }, new Touch { fingerId = 1, position = new Vector2(-200, 500), phase = TouchPhase.Moved });
		Frames(1);
		// Deactivating the object in mid-drag emits an end.
		stick.gameObject.SetActive(false);
		stick.gameObject.SetActive(true);
		Frames(30);
		// Without a UI camera, screen points are the UI's own.
		UIRoot.uiCamera = null;
		Touch(130, 140, TouchPhase.Began);

		Assert.Equal(new[] { "end", "start 0.6 0.8", "end", "start 0.6 0.8" }, m_Events);
	}

	[Fact]
	public void AlertButtonClosesTheDialogAndCallsTheHandlerWithItsFlag()
	{
		InitRoot(1);
		// The handler receives the pressed flag and the trailing "res" argument.
		UIAlert alert = UIAlert.Alert("下载失败", "提示", UIAlert.OK | UIAlert.CANCEL, (flag, args, isOn) => m_Events.Add(flag + " " + args), "重试", "退出", "res");
		Assert.Same(UIRoot.uiRoot.transform, alert.transform.parent);
		// Texts appear in this order: title, message, then one per button.
		Assert.Equal(new[] { "提示", "下载失败", "重试", "退出" }, alert.GetComponentsInChildren<Text>().Select(t => t.text));

		alert.OnButtonClick(UIAlert.CANCEL);
		Frames(1);
		// A destroyed Unity object compares to false.
		Assert.False(alert);
		Assert.Equal(new[] { UIAlert.CANCEL + " res" }, m_Events);
		// With only OK set, one button text appears beside the title and the message.
		Assert.Equal(3, UIAlert.Alert("", "", UIAlert.OK, null, "确定", "取消").GetComponentsInChildren<Text>().Length);
	}
}
