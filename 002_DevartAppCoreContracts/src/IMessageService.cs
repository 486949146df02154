using System;

namespace Devart.AppCore.Contracts
{
    /// <summary>
    /// Represents simple service for message box display.
    /// </summary>
    [ServiceId("Messages")]
    public interface IMessageService
    {
        /// <summary>
        /// Displays an information message.
        /// </summary>
        /// <param name="message">The message which is displayed in the message box.</param>
        void ShowMessage(string message);

        /// <summary>
        /// Displays a warning message.
        /// </summary>
        /// <param name="message">The message which is displayed in the message box.</param>
        void ShowWarning(string message);

        /// <summary>
        /// Displays a error message.
        /// </summary>
        /// <param name="message">The message which is displayed in the message box.</param>
        void ShowError(string message);

        /// <summary>
        /// Displays an information message about exceptional situation.
        /// </summary>
        /// <param name="message">Usual text user read in common "Error" messagebox.</param>
        /// <param name="exception">Exception occurred.</param>
        /// <param name="additionalAction">Proposed restore action (if an error is subject to restoration).</param>
        int ShowError(string message, Exception exception, string additionalAction);

        /// <summary>
        /// Prompts a question.
        /// </summary>
        /// <param name="message">The question text.</param>
        /// <returns>True if an action is confirmed; False otherwise.</returns>
        bool AskQuestion(string message);
    }
}
