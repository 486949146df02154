using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Specifies initial command flags.
    /// </summary>
    [Flags]
    public enum CommandFlags
    {
        /// <summary>
        /// Bit values combine, e.g. Disabled | Checked = 0x06.
        /// </summary>
        None = 0x00,
        Invisible = 0x01,
        Disabled = 0x02,
        Checked = 0x04,
        SeparatorBefore = 0x08,
    }
}
