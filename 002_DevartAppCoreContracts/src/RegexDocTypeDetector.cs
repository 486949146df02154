using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Regular Expression based document type detector.
	/// </summary>
	public sealed class RegexDocTypeDetector : IDocumentTypeDetector
	{
		/// <summary>
		/// Creates a new type detector.
		/// </summary>
		/// <param name="documentType">Resulting document type.</param>
		/// <param name="expression">Regular Expression to match against monikers.</param>
		/// <param name="ignoreCase">Whether to ignore case when matching expression.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RegexDocTypeDetector(string documentType, string expression, bool ignoreCase)
		{
			//validate arguments

			if (string.IsNullOrEmpty(documentType))
			{
				// An empty string is rejected here too, under the same exception type as null.
				throw new ArgumentNullException("documentType");
			}

			if (string.IsNullOrEmpty(expression))
			{
				throw new ArgumentNullException("expression");
			}

			//init object

			RegexOptions options = RegexOptions.Singleline;

			if (ignoreCase)
			{
				options |= RegexOptions.IgnoreCase;
			}

			// Singleline lets "." match a newline as well, so a moniker that contains line breaks
			// is still matched as one whole string.
			m_Expression = new Regex(expression, options);

			// The same one-element list is returned on every match, so a caller that changes it
			// alters the result for every later call.
			m_Result = new List<string>(1);
			m_Result.Add(documentType);
		} //ctor

		#region IDocumentTypeDetector Members

		/// <summary>
		/// Detects documents types of source file.
		/// </summary>
		/// <param name="moniker">The path of the source file.</param>
		/// <returns>Document types.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IList<string> DetectTypes(string/*!*/moniker)
		{
			if (string.IsNullOrEmpty(moniker))
			{
				throw new ArgumentNullException("moniker");
			}

			// IsMatch succeeds on a match anywhere in the moniker; an anchor in the expression is
			// needed to match only a suffix such as an extension.
			if (m_Expression.IsMatch(moniker))
			{
				return m_Result;
			}
			else
			{
				// Null, not an empty list, means this detector does not recognise the moniker.
				return null;
			}
		} //DetectTypes

		#endregion IDocumentTypeDetector Members

		private List<string>/*!*/ m_Result;
		private Regex/*!*/ m_Expression;
	} //RegexDocTypeDetector
} //Devart.AppCore.Contracts
