/// <summary>
/// Abstract popup that subclasses show and hide; by default Release just hides it.
/// </summary>
public abstract class RevMobPopup
{
    public abstract void Show();
    public abstract void Hide();

    public virtual void Release(){
        Hide();
    }
}
