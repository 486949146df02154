/*
 * Holds one command's identity and its mutable UI state: visible, enabled and checked flags, plus
 * text and hint that are looked up lazily from a string resource manager. The constructor fixes
 * the identity, which is the plug-in, name, group and a UID of the form group.name. It then seeds
 * the state from CommandFlags through ResetState. Callers that change state wrap the change in
 * BeginUpdate and EndUpdate, which snapshot the state before and after and return a
 * CommandStateChanges mask of the fields that differ.
 */
using System;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	internal class Command : ICommand
	{
        internal readonly bool IsAddedAtRuntime;

        private string pluginID;
		private string uid, name, group;
		private string text, textSource;
		private string hint, hintSource;
		private string iconSource;
		private CommandFlags flags;
		private bool fVisible, fEnabled, fChecked;
        private IStringResourceManager sr;

        public Command(string pluginID, string name, string group, bool addedAtRuntime, string textSource, string hintSource, string iconSource, CommandFlags flags, IStringResourceManager sr)
		{
            this.sr = sr;
            // string.Intern throws on null, so pluginID, name and group must all be non-null, and
            // equal identifiers end up sharing one instance. For group "Edit" and name "Copy" the
            // UID is "Edit.Copy".
            this.pluginID = string.Intern(pluginID);
            this.name = string.Intern(name);
			this.group = string.Intern(group);
			this.uid = string.Intern(group + "." + name);
            this.IsAddedAtRuntime = addedAtRuntime;
			this.textSource = textSource;
			this.hintSource = hintSource;
			this.iconSource = iconSource;
			this.flags = flags;
            ResetState();
		}

		/// <summary>
		/// Nulls the cached text and hint so the next read resolves them again from their sources.
		/// It restores the flags from the construction flags: visible unless Invisible is set,
		/// enabled unless Disabled is set, and checked only if Checked is set.
		/// </summary>
		internal void ResetState()
		{
			this.text = null;
			this.hint = null;
			this.fVisible = (flags & CommandFlags.Invisible) != CommandFlags.Invisible;
			this.fEnabled = (flags & CommandFlags.Disabled) != CommandFlags.Disabled;
			this.fChecked = (flags & CommandFlags.Checked) == CommandFlags.Checked;
		}

        internal CommandState BeginUpdate()
        {
            return GetCurrentState();
        }

        /// <summary>
        /// Pass the snapshot that BeginUpdate returned; the result marks each field that differs
        /// from the current state, or is None.
        /// </summary>
        internal CommandStateChanges EndUpdate(CommandState state)
        {
            CommandState endState = GetCurrentState();
            return CompareStates(state, endState);
        }

        /// <summary>
        /// Reads the backing fields rather than the properties, so a text or hint that is not yet
        /// resolved appears as null. If the Text or Hint getter fills it in between BeginUpdate and
        /// EndUpdate, that counts as a change.
        /// </summary>
        internal virtual CommandState GetCurrentState()
        {
            return new CommandState() { Text = text, Hint = hint, Visible = fVisible, Enabled = fEnabled, Checked = fChecked };
        }

        internal virtual CommandStateChanges CompareStates(CommandState stateX, CommandState stateY)
        {
            CommandStateChanges changes = CommandStateChanges.None;
            if (stateX.Text != stateY.Text)
                changes |= CommandStateChanges.Text;
            if (stateX.Hint != stateY.Hint)
                changes |= CommandStateChanges.Hint;
            if (stateX.Visible != stateY.Visible)
                changes |= CommandStateChanges.Visible;
            if (stateX.Enabled != stateY.Enabled)
                changes |= CommandStateChanges.Enabled;
            if (stateX.Checked != stateY.Checked)
                changes |= CommandStateChanges.Checked;
            return changes;
        }

		/// <summary>
		/// Resolves in this order: the resource manager's string for source, then source itself,
		/// then the empty string. A missing resource therefore shows its key as the text, and the
		/// result is never null.
		/// </summary>
		private string GetSR(string source)
		{
			string s = null;
			if (this.sr != null)
				s = this.sr.GetString(source);
			if (s == null)
				s = source ?? String.Empty;
			return s;
		}

        #region ICommand Members

        public string UID
		{
			get { return uid; }
		}

		public string Name
		{
			get { return name; }
		}

		public string Group
		{
			get { return group; }
		}

		public string PluginID
		{
			get { return pluginID; }
		}

		public string Text
		{
			get
			{
				// Resolved once and cached until a setter or ResetState replaces it.
				if (text == null)
                    text = GetSR(textSource);
				return (text);
			}
			set
			{
                if (value == null)
                    throw new ArgumentNullException("The command text cannot be NULL.");
                text = value;
			}
		}

		public string Hint
		{
			get
			{
                if (hint == null)
                    hint = GetSR(hintSource);
                return (hint);
			}
			set
			{
                if (value == null)
                    throw new ArgumentNullException("The command hint cannot be NULL.");
                hint = value;
			}
		}

		public string Icon
		{
			get { return iconSource; }
		}

		public bool Visible
		{
			get { return (this.fVisible); }
			set { this.fVisible = value; }
		}

		public bool Enabled
		{
			get { return (this.fEnabled); }
			set { this.fEnabled = value; }
		}

		public bool Checked
		{
			get { return (this.fChecked); }
			set { this.fChecked = value; }
		}

        #endregion
	}
}
