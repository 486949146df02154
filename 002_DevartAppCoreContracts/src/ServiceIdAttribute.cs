using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Specifies the service identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class ServiceIdAttribute : Attribute
    {
        /// <summary>
        /// Always non-empty, as the constructor guarantees.
        /// </summary>
        private string id;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceIdAttribute"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServiceIdAttribute(string id)
        {
            // An empty string is rejected along with null, and both raise ArgumentNullException.
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");
            this.id = id;
        }

		/// <summary>ID property.</summary>
		/// <returns>Value of the ID property.</returns>
		/// <remarks>Gets ID property value.</remarks>
        public string ID
        {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return id; }
        }
    }
}
