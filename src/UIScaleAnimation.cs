/*
 * Pulses the object's scale with DOTween. On enable it kills old tweens, optionally pops from 0.6
 * to ScaleMax over 0.5 s, then loops forever: an Interal wait, a shrink to ScaleMin and a grow
 * back, each over Duration. Disabling kills the tweens and restores ScaleMax. SetTweenPara takes
 * effect on the next enable.
 */
using UnityEngine;
using DG.Tweening;

public class UIScaleAnimation : MonoBehaviour 
{
	public float ScaleMin = 0.750f;
	
	public float ScaleMax = 1.000f;
	
	public float Duration = 0.900f;

	public float Interal;

	public Ease CurveToMin = Ease.InOutSine;
	
	public Ease CurveToMax = Ease.InOutSine;

	private float ScaleFirst = 0.600f;
	
	private Transform _transform;
	
	private Tween _tweener;

	private Sequence mySeq;

	private bool firstAni;

	void Awake() 
	{
		_transform = GetComponent<Transform>();

		_transform.localScale = new Vector3(ScaleMax, ScaleMax, ScaleMax);
	}

	void Update()
	{

	}
	
	void OnEnable()
	{
		RemoveTween();

		if(firstAni)
		{
			_transform.localScale = new Vector3(ScaleFirst, ScaleFirst, ScaleFirst);
			// The loop starts from OnComplete, only after the pop finishes.
			_tweener = _transform.DOScale(ScaleMax, 0.5f).SetEase(Ease.OutQuint).OnComplete(StartLoop);
		}
		else
		{
			StartLoop();
		}
	}
	
	void OnDisable() 
	{
		RemoveTween();

		_transform.localScale = new Vector3(ScaleMax, ScaleMax, ScaleMax);
	}

	void Destroy()
	{
		RemoveTween();
	}

	private void StartLoop()
	{
		mySeq = DOTween.Sequence(); 

		// The interval sits inside the looped sequence, so Restart repeats it each cycle; interval
		// 1 with duration 0.9 gives 2.8 s per cycle.
		mySeq.PrependInterval(Interal);

		mySeq.Append(_transform.DOScale(ScaleMin, Duration).SetEase(CurveToMin));
		
		mySeq.Append(_transform.DOScale(ScaleMax, Duration).SetEase(CurveToMax));
		
		mySeq.SetLoops(-1, LoopType.Restart);
	}

	private void RemoveTween()
	{
		if(null != mySeq)
		{
			if(mySeq.IsActive())
			{
				// Kill(false) stops without jumping to end values; OnDisable then sets the scale
				// itself.
				mySeq.Kill(false);
			}

			mySeq = null;
		}

		if(null != _tweener)
		{
			if(_tweener.IsActive())
			{
				_tweener.Kill(false);
			}
			
			_tweener = null;
		}
	}
	
	public void SetTweenPara(float scale_min = 0.75f, float scale_max = 1f, float duration = 0.9f, float interval = 0f, Ease curve_min = Ease.InOutSine, Ease curve_max = Ease.InOutSine, bool first_ani = false)
	{
		ScaleMin = scale_min;
		
		ScaleMax = scale_max;
		
		Duration = duration;

		Interal = interval;
		
		CurveToMin = curve_min;
		
		CurveToMax = curve_max;

		firstAni = first_ani;
	}
}
