namespace Devart.AppCore.Wpf
{
    /// <summary>
    /// Chooses the file path and format to save a group's document to; false cancels the save.
    /// </summary>
    internal delegate bool ChooseFilePathDelegate(SaveEntryGroup group, out string filePath, out string format);
}
