/*
 * Implements an on-screen virtual joystick driven by raw touches. Update picks a touch beginning
 * inside the joystick area, follows that finger's moves, and releases on its end or cancel. Press
 * and drag compute a normalized direction from the background's screen position, place the knob up
 * to mRadius away, rotate the arrow, store moveDir and raise evtStart or evtDir. Release recenters
 * the knob, zeroes moveDir, raises evtEnd and dims the stick to alpha 0.3. The static enable flag
 * gates all touch handling, and Destroy clears every static event.
 */
using UnityEngine;  
using UnityEngine.EventSystems ;  
using UnityEngine.UI;

public class UIJoyStick : SingletonMonoBehaviour<UIJoyStick> 
{
	public enum AxisOption  
	{  
		// Options for which axes to use  
		Both, // Use both  
		OnlyHorizontal, // Only horizontal  
		OnlyVertical // Only vertical  
	}  

	public static System.Action evtEnd;  
	public static System.Action<float, float> evtStart;   
	public static System.Action<float, float> evtDir;   
	public static System.Action doubleStart;

    public static bool enable = true;
	public static float mDoubleTouchTime = 0.4f;  
	[System.NonSerialized ]  
	public  Vector2 moveDir = new Vector2();  
	private bool isDrag = false;  
	public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use  
	
	private bool m_UseX; // Toggle for using the x axis  
	private bool m_UseY; // Toggle for using the Y axis  
	
	float lastDic = 0;  
	private Vector3 mStartPos; // Used for storing the new position of the movePlate  
	private Vector3 mFirstPos;  // The start position of the shape  
	private Vector3 mFirstScreenPos;  // The start screen position of the shape  
		
	public Image mBG;  
	Image mCheck;  
	Image mArrow;  
	RectTransform rectTransform;  
	public int  mRadius = 70;  	
	Vector3 dirVect=new Vector3(0,0,-1);  

	Vector3  lastCheckPos=Vector3.zero;
	Vector3  lastDir=Vector3.zero;
	RectTransform checkTS;
	RectTransform bgTS;
	RectTransform mJoyStickArea;
	private float mLastTouchTime;

	CanvasGroup alpha;
	protected override void Awake()  
	{  
		base.Awake();  

		PropsProxy pp = GetComponent<PropsProxy>();

		mBG = pp.Get<Image>("JoyStickBg");
		mCheck = pp.Get<Image>("JoyStickCheck"); 
		mArrow = pp.Get<Image>("JoyStickArrow");
		mJoyStickArea = pp.Get<RectTransform>("JoyStickArea");

		// Check the options for the asix and set the toggles accordingly  
		m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);  
		m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);  

		// The CanvasGroup must exist before InitJoystick, whose OnPointerUp call sets its alpha.
		alpha = this.AddComponent<CanvasGroup>();

		InitJoystick();
	}

	public static void Destroy()
	{
		evtEnd = null; 
		evtStart = null;
		evtDir = null;
		doubleStart = null;
	}

	public void InitJoystick()  
	{  
		rectTransform = transform as RectTransform;
		checkTS = mCheck.rectTransform ;
		bgTS=mBG.rectTransform ;
		mStartPos = bgTS.localPosition;  
		
		// Starts the stick idle: knob centered, arrow hidden, alpha 0.3, and evtEnd fires once if
		// subscribed.
		OnPointerUp();  
	}  

	void OnEnable()  
	{
	}  
	void OnDisable()  
	{  
		OnPointerUp();  
	}  
	public void  Reset()  
	{  
		OnPointerUp();  
	}  

	/// <summary>
	/// -1 means no finger owns the stick. It is stored as a float and compared with int finger IDs.
	/// </summary>
	float mDragTouchID = -1;

	void Update()  
	{  
		if(!enable)
		{
			return;
		}
		if(Input.touchCount > 0)  
		{

			for(int i = 0; i < Input.touchCount; i++)  
			{  
				if (Input.GetTouch(i).phase == TouchPhase.Began)  
				{  

					// With a UI camera the touch goes screen to world before entering the area's
					// local space; without one the screen point is used directly.
					if(UIRoot.uiCamera!=null)  
					{
						Vector3 mWorldPos= UIRoot.uiCamera.ScreenToWorldPoint(Input.GetTouch(i).position);  
						Vector3 mLocalPos=mJoyStickArea.InverseTransformPoint(mWorldPos);  
						if(mJoyStickArea.rect.Contains(mLocalPos))  
						{  
							OnPointerDown(Input.GetTouch(i).position,Input.GetTouch(i).fingerId);  
						}  
					}else  
					{  
						Vector3 mLocalPos=mJoyStickArea.InverseTransformPoint(Input.GetTouch(i).position);  
						if(mJoyStickArea.rect.Contains(mLocalPos))  
						{  
							OnPointerDown(Input.GetTouch(i).position,Input.GetTouch(i).fingerId);  
						}  
					}  

				}else if(Input.GetTouch(i).phase==TouchPhase.Moved  
				         &&isDrag && mDragTouchID == Input.GetTouch(i).fingerId)  
				{  
					// In the camera branch, moves are followed anywhere on screen; in the other
					// branch, only while inside the area.
					if(UIRoot.uiCamera!=null)  
					{  
						Vector3 mWorldPos= UIRoot.uiCamera.ScreenToWorldPoint(Input.GetTouch(i).position);  
						Vector3 mLocalPos=mJoyStickArea.InverseTransformPoint(mWorldPos);  
						OnDragDuan(Input.GetTouch(i).position);  
					}  
					else  
					{  
						Vector3 mLocalPos=mJoyStickArea.InverseTransformPoint(Input.GetTouch(i).position);  
						if(mJoyStickArea.rect.Contains(mLocalPos))  
						{  
							OnDragDuan(Input.GetTouch(i).position);  
						}  
					}  

				}else if (mDragTouchID == Input.GetTouch(i).fingerId   
				          &&(Input.GetTouch(i).phase == TouchPhase.Ended||Input.GetTouch(i).phase == TouchPhase.Canceled))  
				{  
					{  
						OnPointerUp();  
					}  

				}  
			}  

		}  
	}  
	public void  OnPointerDown(Vector3 mousePos,int touchID=-1)  
	{  
		// Presses over a UI element are ignored, so buttons inside the area keep their input.
		if(EventSystem.current.IsPointerOverGameObject(touchID))  
		{  
			return;  
		}  
		// A second down event from the finger already dragging is ignored.
		if(touchID!=-1  
		   &&mDragTouchID == touchID)  
		{  
			return;  
		}  
		
		// Two accepted presses within mDoubleTouchTime fire doubleStart; for example, presses at
		// 10.0 s and 10.3 s are 0.3 s apart, which is within 0.4 s.
		if(Time.time-mLastTouchTime<=mDoubleTouchTime  
		   &&doubleStart!=null)  
		{  
			doubleStart();  
		}  
		
		mLastTouchTime=Time.time;  
		mBG.enabled  = true;  
		mCheck.enabled = true;  
		isDrag = true;  
		mDragTouchID = touchID;  
		// The background's screen position is the origin, so direction and distance are in screen
		// pixels.
		mFirstPos= UIRoot.uiCamera != null ? UIRoot.uiCamera.WorldToScreenPoint ( bgTS.position ) : bgTS.position;    
		
		// Matching z keeps the direction in the screen plane.
		mousePos.z = mFirstPos.z;  
		Vector3 dir= (mousePos-mFirstPos).normalized;  
		// LookRotation with up (0,0,-1) turns forward onto dir, so rotation*forward*distance
		// equals dir*distance.
		Quaternion rotation = Quaternion.LookRotation(dir, dirVect);  
		
		// Example: a press 100 px right of the origin with radius 70 puts the knob at (70,0).
		float distance= Mathf.Clamp(Vector3.Distance(mousePos,mFirstPos),0,mRadius);  
		
		lastCheckPos= rotation*Vector3.forward*distance;  
		checkTS.localPosition =lastCheckPos;  
		
		mArrow.transform.up = rotation*mArrow.transform.forward;
		lastDir=dir;  
		
		moveDir.Set(dir.x,dir.y);  
		mArrow.enabled=true;  
		if(evtStart!=null)  
		{  
			evtStart(dir.x,dir.y);  
		}  
		alpha.alpha=1;  
	}  
	public void  OnPointerUp()  
	{  
		isDrag = false;  
		mDragTouchID = -1;
		checkTS.localPosition  = Vector3.zero;  
		bgTS.localPosition=mStartPos;  
		moveDir.Set(0,0);  
		mArrow.enabled  =false;  
		if(evtEnd!=null)  
		{  
			evtEnd();  
		}  
		alpha.alpha=0.3f;  
	}  
	/// <summary>
	/// Uses the same math as a press but skips a zero direction, such as a finger exactly on the
	/// origin, so the knob and moveDir keep their last values.
	/// </summary>
	void OnDragDuan(Vector3  DragPos)  
	{  
		
		DragPos.z = mFirstPos.z;  
		Vector3 dir=(DragPos-mFirstPos).normalized;  
		if(dir!=Vector3.zero)  
		{  
			Quaternion rotation = Quaternion.LookRotation(dir, dirVect);  
			
			float distance=Mathf.Clamp(Vector3.Distance(DragPos,mFirstPos),0,mRadius);  
			lastCheckPos= rotation*Vector3.forward*distance;  
			checkTS.localPosition =lastCheckPos;  
			lastDir=dir;  
			lastDic=distance ;  
			
			moveDir.Set(dir.x,dir.y);  
			
			mArrow.transform.up =rotation*mArrow.transform.forward;  
			if(evtDir!=null)  
			{  
				evtDir(dir.x,dir.y);
				
			}  
		}  
	}  
}
