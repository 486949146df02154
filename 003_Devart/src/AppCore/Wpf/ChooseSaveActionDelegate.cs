using System.Collections.Generic;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    /// <summary>
    /// Chooses one save action for the listed modified documents; false cancels the operation.
    /// </summary>
    internal delegate bool ChooseSaveActionDelegate(IList<SaveEntryGroup> groups, out SaveAction saveAction);
}
