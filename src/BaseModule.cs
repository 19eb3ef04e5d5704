/*
 * Abstract base whose virtual hooks for init, teardown, focus changes, quit and the three
 * per-frame updates all do nothing until a subclass overrides them.
 */
using UnityEngine;

public abstract class BaseModule
{
	#region ----virtual func----
	virtual public void Init()
	{
		
	}
	
	virtual public void Destroy()
	{
		
	}
	
	virtual public void OnApplicationQuit()
	{
		
	}
	
	virtual public void OnApplicationFocus()
	{
		
	}
	
	virtual public void OnApplicationLostFocus()
	{
		
	}
	
	virtual public void Update()
	{

	}
	
	virtual public void FixedUpdate()
	{
		
	}
	
	virtual public void LateUpdate()
	{
		
	}
	#endregion
}
