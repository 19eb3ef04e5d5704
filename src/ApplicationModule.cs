using DockingModule;

/// <summary>
/// The first module GameMain registers: it starts the platform plugin and handles its answers every frame.
/// </summary>
public class ApplicationModule : BaseModule
{
	override public void Init()
	{
		DockingService.Initialize();
	}

	override public void Update()
	{
		DockingService.Update();
	}

	override public void Destroy()
	{
		DockingService.Destroy();
	}
}
