/*
 * Describes a named command group whose display text is resolved once from a string resource
 * manager, falling back to the text source itself and then to an empty string.
 */
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	internal sealed class CommandGroup : ICommandGroup
	{
        private string pluginID;
        private string name;
        private string text, textSource;
        private IStringResourceManager sr;

        public CommandGroup(string pluginID, string name, string textSource, IStringResourceManager sr)
		{
            this.sr = sr;
            // Unlike the name, the plug-in ID may be null, so it is interned only when present.
            this.pluginID = pluginID == null ? null : string.Intern(pluginID);
            this.name = string.Intern(name);
			this.textSource = textSource;
		}

        internal string PluginID
        {
            get { return pluginID; }
        }

        public string Name
        {
            get { return name; }
        }

		public string Text
		{
			get
			{
                // The resolved text is cached, and since it is never null afterwards, the lookup
                // runs at most once.
                if (text == null)
                {
                    if (this.sr != null)
                        this.text = this.sr.GetString(this.textSource);
                    if (this.text == null)
                        this.text = this.textSource ?? string.Empty;
                }
                return (text);
			}
		}
	}
}
