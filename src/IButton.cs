/// <summary>
/// A target that a CCButton switches on and off.
/// </summary>
public interface IButton
{
	void OnButton(bool pIsOn);
}
