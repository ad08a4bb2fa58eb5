/// <summary>
/// Abstract base for a notification that subclasses schedule and cancel.
/// </summary>
public abstract class RevMobNotification
{
	public abstract void Schedule();
	public abstract void Cancel();
    

}
