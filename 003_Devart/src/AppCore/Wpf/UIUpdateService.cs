using System;
using System.Collections.Generic;
using System.Windows;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    /// <summary>
    /// Routes the UI's commands through the active windows and has the registered menus and
    /// toolbars update their commands' state when the UI is idle: WPF suggests a requery at
    /// background priority once input or focus has been handled.
    /// </summary>
    internal sealed class UIUpdateService
    {
        private static readonly UIUpdateService current = new UIUpdateService();

        private InternalCommandTarget commandTarget;
        private List<IUIUpdate> clients = new List<IUIUpdate>();
        private EventHandler requerySuggested;

        private UIUpdateService()
        {
        }

        internal static UIUpdateService Current
        {
            get { return current; }
        }

        /// <summary>
        /// Raised once Initialize has set up the command chain.
        /// </summary>
        internal event EventHandler Initialized;

        internal void Initialize(Window window, ICommandManager commands, IWindowManager windows)
        {
            this.commandTarget = new InternalCommandTarget(commands, windows);
            // WPF holds RequerySuggested handlers weakly, so the delegate is kept here.
            this.requerySuggested = new EventHandler(this.RequerySuggested);
            System.Windows.Input.CommandManager.RequerySuggested += this.requerySuggested;
            // The first update comes without waiting for input.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();

            if (this.Initialized != null)
                this.Initialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// Null until Initialize runs; the chain follows the windows active at the time of the call.
        /// </summary>
        internal ICommandTarget GetCommandTarget()
        {
            if (this.commandTarget == null)
                return null;

            this.commandTarget.RefreshChain();
            return this.commandTarget;
        }

        internal void RegisterToUpdate(IUIUpdate client)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            this.clients.Add(client);
        }

        internal void UnregisterFromUpdate(IUIUpdate client)
        {
            this.clients.Remove(client);
        }

        private void RequerySuggested(object sender, EventArgs e)
        {
            ICommandTarget target = this.GetCommandTarget();
            for (int i = 0; i < this.clients.Count; i++)
                this.clients[i].UpdateUI(target);
        }
    }
}
