using System.Collections.Generic;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents a data tree node.
    /// </summary>
    public interface IDataNode
    {
        /// <summary>
        /// Gets the node name.
        /// </summary>
        /// <value>The node name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the full node path in the data tree (with separators).
        /// </summary>
        /// <value>The node path.</value>
        string Path { get; }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        /// <value>The parent node.</value>
        IDataNode Parent { get; }

        /// <summary>
        /// Gets the list of subnodes.
        /// </summary>
        /// <value>The list of subnodes.</value>
        IList<IDataNode> SubNodes { get; }

        /// <summary>
        /// Gets the list of node items.
        /// </summary>
        /// <value>The list of node items.</value>
        IList<IDataItem> Items { get; }
    }
}
