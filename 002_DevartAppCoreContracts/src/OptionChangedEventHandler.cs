namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Represents the delegate that is used for reception of the <see cref="IOptionManager.OptionChanged"/> event.
	/// </summary>
	public delegate void OptionChangedEventHandler(string setID, string optionID);
}
