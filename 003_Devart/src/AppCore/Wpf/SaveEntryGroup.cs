using System.Collections.Generic;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    /// <summary>
    /// Gathers the save entries of one document, which are saved with one action and one set of
    /// parameters.
    /// </summary>
    internal sealed class SaveEntryGroup
    {
        public IDocument Document;
        public SaveAction SaveAction;
        public Dictionary<string, object> SaveParams;
        public List<SaveEntry> Entries = new List<SaveEntry>();
    }
}
