/*
 * Keeps a registry of command groups and commands, fills it from the "/UI/commands" node of a data
 * tree, and routes command update and execute requests. Initialize first registers the Group items
 * of that node, then each sub-node's Command items under a group name matched case-insensitively
 * to those groups. AddCommand and RegisterGroup add entries later and throw on bad input, where
 * loading only traces warnings. UpdateCommand and ExecuteCommand offer a command to the registered
 * filters first. They fall back to a per-command default target, cached in defaultTargets, that
 * points at the plug-in owning the command. The register, lookup and remove paths lock the
 * commands and defaultTargets dictionaries, while the group dictionary is used without a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Devart.AppCore.Contracts;
using Devart.Foundation;

namespace Devart.AppCore.Wpf {
    /// <summary>
    /// Implements the command manager.
    /// </summary>
    internal sealed class CommandManager : ICommandManager, ICommandTarget, IFilterCommands {

        /// <summary>
        /// Created once in the constructor from LoadPluginFunc, so every lazily loading default
        /// target shares one delegate instance.
        /// </summary>
        private readonly Func<object, object> LoadPluginFuncDelegate;

        
        /// <summary>
        /// Read-only view over commandFilters handed out by CommandFilterList; as a wrapper it
        /// reflects later AddCommandFilter and RemoveCommandFilter calls without being rebuilt.
        /// </summary>
        private ReadOnlyCollection<ICommandTarget> readonlyCommandFilters;        
        private ITracer tracer;
        private IStringResourceManager sr;
        private IPluginManager plugins;
        
        /// <summary>
        /// Registered groups keyed by their exact name with the default, case-sensitive string
        /// comparer; Initialize uses CorrectGroupName to bridge case differences.
        /// </summary>
        private Dictionary<string, ICommandGroup> commandGroups = new Dictionary<string, ICommandGroup>();

        /// <summary>
        /// Commands keyed by Command.UID; every value is a Command instance, which RemoveCommand
        /// relies on when it casts.
        /// </summary>
        private Dictionary<string, ICommand> commands = new Dictionary<string, ICommand>();

        /// <summary>
        /// Filters consulted before any default target; a true result from them stops routing.
        /// </summary>
        private CommandMultiTarget commandFilters = new CommandMultiTarget();
        /// <summary>
        /// Cache of the default target built for each command object, filled on first request by
        /// GetDefaultCommandTarget.
        /// </summary>
        private Dictionary<ICommand, ICommandTarget> defaultTargets = new Dictionary<ICommand, ICommandTarget>();


        /// <summary>
        /// The tracer may be null, and every trace call below checks it first; the string resource
        /// manager and plug-in manager are required, the first passed on to each new group and
        /// command, the second used to load plug-ins.
        /// </summary>
        public CommandManager(ITracer tracer, IStringResourceManager sr, IPluginManager plugins) {
            
            if (sr == null) {
                throw new ArgumentNullException("sr");
            }
            if (plugins == null) {
                throw new ArgumentNullException("plugins");
            }

            this.tracer = tracer;
            this.sr = sr;
            this.plugins = plugins;
            this.LoadPluginFuncDelegate = LoadPluginFunc;
            // CommandMultiTarget has to be an IList of ICommandTarget for the ReadOnlyCollection
            // wrapper to accept it.
            this.readonlyCommandFilters = readonlyCommandFilters = new ReadOnlyCollection<ICommandTarget>(commandFilters);
        }

        /// <summary>
        /// Requires a non-null tree; a missing "/UI/commands" node only traces a warning and leaves
        /// the registry empty. Groups are registered from the node's own items before its sub-nodes
        /// are read, so CorrectGroupName can align each sub-node with an already registered group.
        /// </summary>
        internal void Initialize(IDataTree dataTree) {
            
            if (dataTree == null) {
                throw new ArgumentNullException("dataTree");
            }

            if (tracer != null && tracer.TraceLevel >= TraceLevel.Information) {
                tracer.Write("Initializing command manager...");
            }

            IDataNode commandsNode;
            if (!dataTree.TryGetNode(null, "/UI/commands", out commandsNode)) {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                    tracer.Warning("The data tree does not contain commands node.");
                }
                return;
            }

            // First pass: each item of type Group, matched case-insensitively, supplies a name and
            // optional text; other item types and unknown keys are traced and skipped.
            if (commandsNode.Items != null && commandsNode.Items.Count > 0) {
                for (int i = 0; i < commandsNode.Items.Count; i++) {
                    IDataItem item = commandsNode.Items[i];
                    if (item.Type.Equals("Group", StringComparison.OrdinalIgnoreCase)) {
                        string name = null;
                        string text = null;
                        ICollection<string> valueNames = item.ValueNames;
                        foreach (string valueName in valueNames) {
                            string value = item.GetValue(valueName);                            
                            if (valueName.Equals("name", StringComparison.OrdinalIgnoreCase)) {
                                name = value;
                            } else if (valueName.Equals("text", StringComparison.OrdinalIgnoreCase)) {
                                text = value;
                            } else {
                                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                    tracer.Warning("A command group item #{0} has unknown key-value pair '{1}'='{2}'.", i, valueName, value);
                                }
                            }
                        }
                        // A group without a name is skipped rather than registered; one without
                        // text uses its name, e.g. name "File" with no text gives text "File".
                        if (string.IsNullOrEmpty(name)) {
                            if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                tracer.Warning("A command group item #{0} doesn't have an ID.", i);
                            }
                            continue;
                        }
                        if (text == null) {
                            text = name;
                        }

                        string owner = item.Owner;
                        // Passing false makes a duplicate group only trace an error instead of
                        // throwing and aborting the whole load; the item's owner becomes the
                        // group's plug-in ID.
                        InternalRegisterGroup(owner, name, text, false);
                    } else {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("Unknwon item '{0}' in the commands node.", item.Type);
                        }
                    }
                }
            }

            string s;
            bool boolValue;
            // Second pass: each sub-node is one group of command definitions, and each Command
            // item in it becomes a command under the corrected group name.
            if (commandsNode.SubNodes != null && commandsNode.SubNodes.Count > 0) {
                for (int i = 0; i < commandsNode.SubNodes.Count; i++) {
                    IDataNode groupNode = commandsNode.SubNodes[i];
                    // The sub-node need not match a registered group; if none matches, its name is
                    // used as written.
                    string groupName = CorrectGroupName(groupNode.Name);
                    if (groupNode.Items != null && groupNode.Items.Count > 0) {
                        int commandsGroupTotalCommandCount = 0;
                        int commandsGroupRegisteredCommandCount = 0;
                        for (int k = 0; k < groupNode.Items.Count; k++) {

                            IDataItem item = groupNode.Items[k];
                            if (!item.Type.Equals("Command", StringComparison.OrdinalIgnoreCase)) {
                                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                    tracer.Warning("An unknown item '{0}' in the commands definition node.", item.Type);
                                }
                                continue;
                            }

                            // Counted before validation, so an item with no name counts toward the
                            // total but not the registered count, while non-Command items count
                            // toward neither.
                            commandsGroupTotalCommandCount++;

                            string name = null;
                            string text = null;
                            string hint = null;
                            string icon = null;
                            // Flags start empty, meaning enabled, unchecked and visible; only the
                            // explicit opposite values below add bits.
                            CommandFlags flags = 0;

                            ICollection<string> valueNames = item.ValueNames;
                            foreach (string valueName in valueNames) {
                                s = item.GetValue(valueName);
                                if (valueName.Equals("name", StringComparison.OrdinalIgnoreCase)) {
                                    name = s;                                    
                                } else if (valueName.Equals("text", StringComparison.OrdinalIgnoreCase)) {
                                    text = s;
                                } else if (valueName.Equals("hint", StringComparison.OrdinalIgnoreCase)) {
                                    hint = s;
                                } else if (valueName.Equals("icon", StringComparison.OrdinalIgnoreCase)) {
                                    icon = s;
                                } else if (valueName.Equals("enabled", StringComparison.OrdinalIgnoreCase)) {
                                    // Boolean.TryParse accepts true or false in any letter case;
                                    // "enabled=false" adds Disabled, "enabled=true" adds nothing,
                                    // and any other text is traced and ignored.
                                    if (Boolean.TryParse(s, out boolValue)) {
                                        if (!boolValue) {
                                            flags |= CommandFlags.Disabled;
                                        }
                                    } else {
                                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                            tracer.Warning("A command item #{0} of group '{1}' has invalid value '{2}' for '{3}'.", k, groupName, s, valueName);
                                        }
                                    }
                                } else if (valueName.Equals("checked", StringComparison.OrdinalIgnoreCase)) {
                                    // Unlike enabled and visible, checked adds its flag on true.
                                    if (Boolean.TryParse(s, out boolValue)) {
                                        if (boolValue) {
                                            flags |= CommandFlags.Checked;
                                        }
                                    } else {
                                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                            tracer.Warning("A command item #{0} of group '{1}' has invalid value '{2}' for '{3}'.", k, groupName, s, valueName);
                                        }
                                    }
                                } else if (valueName.Equals("visible", StringComparison.OrdinalIgnoreCase)) {
                                    // "visible=false" adds Invisible; an unparsable value leaves
                                    // the command visible.
                                    if (Boolean.TryParse(s, out boolValue)) {
                                        if (!boolValue) {
                                            flags |= CommandFlags.Invisible;
                                        }
                                    } else {
                                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                            tracer.Warning("A command item #{0} of group '{1}' has invalid value '{2}' for '{3}'.", k, groupName, s, valueName);
                                        }
                                    }
                                } else {
                                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                        tracer.Warning("A command item #{0} of group '{1}' has unknown key-value pair '{2}'='{3}'.", k, groupName, valueName, s);
                                    }
                                }
                            }

                            if (string.IsNullOrEmpty(name)) {
                                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                                    tracer.Warning("A command item #{0} of group '{1}' doesn't have an ID.", k, groupName);
                                }
                                continue;
                            }

                            string owner = item.Owner;

                            // The owner serves as the plug-in ID, which must be non-empty; a
                            // failure returns null and is only traced because throwException is
                            // false. Commands loaded here are marked as not added at runtime, so
                            // RemoveCommand refuses them.
                            if (InternalRegisterCommand(owner, groupName, name, false, text, hint, icon, flags, false) != null) {
                                commandsGroupRegisteredCommandCount++;
                            }
                        }
                        // Example: four Command items, one without a name and one with a duplicate
                        // UID, trace "2 of 4 commands were registered".
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Information) {
                            tracer.Write("{0} of {1} commands were registered in the group '{2}'.", commandsGroupRegisteredCommandCount, commandsGroupTotalCommandCount, groupName);
                        }
                    } else {
                        if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                            tracer.Warning("The command group node '{0}' does not contain command definitions.", groupName);
                        }
                    }
                }
            } else {
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning) {
                    tracer.Warning("The commands node does not contain group nodes.");
                }
            }
        }

        /// <summary>
        /// Linear scan of registered group names with InvariantCultureIgnoreCase that returns the
        /// registered spelling, e.g. "file" becomes "File" when "File" is registered; otherwise the
        /// input comes back unchanged.
        /// </summary>
        private string CorrectGroupName(string groupName) {
            foreach (string name in commandGroups.Keys) {
                if (name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase)) {
                    return name;
                }
            }
            return groupName;
        }

        /// <summary>
        /// Shared by Initialize, which passes throwException false to trace and return false, and
        /// RegisterGroup, which passes true to throw. Names are unique case-sensitively, and empty
        /// or null text falls back to the name.
        /// </summary>
        internal bool InternalRegisterGroup(string pluginId, string groupName, string groupText, bool throwException) {
            
            if (string.IsNullOrEmpty(groupName)) {
                if (throwException) {
                    throw new ArgumentNullException("groupName");
                }
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    tracer.Error("A command group name cannot be empty.");
                }
                return false;
            }

            if (commandGroups.ContainsKey(groupName)) {
                if (throwException) {
                    throw new ArgumentException(string.Format("The command group '{0}' is already registered.", groupName), "groupName");
                }
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    tracer.Error("The command group '{0}' is already registered.", groupName);
                }
                return false;
            }

            CommandGroup group = new CommandGroup(pluginId, groupName, string.IsNullOrEmpty(groupText) ? groupName : groupText, sr);
            commandGroups.Add(group.Name, group);
            
            if (tracer != null && tracer.TraceLevel >= TraceLevel.Information) {
                tracer.Write("The command group '{0}' successfully registered.", groupName);
            }
            return true;            
        }

        /// <summary>
        /// Validates plug-in ID, group and name in that order, then builds the Command and adds it
        /// under its UID while holding the commands lock, so the duplicate check and the insertion
        /// cannot interleave with another registration. With throwException false, any failure
        /// returns null after tracing.
        /// </summary>
        internal ICommand InternalRegisterCommand(string pluginId, string groupName, string commandName,  bool addedAtRuntime, string textSource, string hintSource, string iconSource, CommandFlags flags, bool throwException) {

            if (string.IsNullOrEmpty(pluginId)) {
                if (throwException) {
                    throw new ArgumentNullException("pluginId");
                }
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    tracer.Error("A plugin ID for a command cannot be empty.");
                }
                return null;
            }

            if (string.IsNullOrEmpty(groupName)) {
                if (throwException) {
                    throw new ArgumentNullException("groupName");
                }
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    tracer.Error("A group name for a command cannot be empty.");
                }
                return null;
            }

            if (string.IsNullOrEmpty(commandName)) {
                if (throwException) {
                    throw new ArgumentNullException("commandName");
                }
                if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                    tracer.Error("A command name cannot be empty.");
                }
                return null;
            }

            // The Command is built before the duplicate check because its UID, the dictionary key,
            // comes from the Command itself.
            Command command = new Command(pluginId, commandName, groupName, addedAtRuntime, textSource, hintSource, iconSource, flags, sr);
            lock (commands) {
                if (commands.ContainsKey(command.UID)) {
                    if (throwException) {
                        throw new ArgumentException(string.Format("The command '{0}' is already registered.", command.UID), "commandUID");
                    }
                    if (tracer != null && tracer.TraceLevel >= TraceLevel.Error) {
                        tracer.Error("The command '{0}' is already registered.", command.UID);
                    }
                    return null;
                }

                commands.Add(command.UID, command);
            }
            return command;
        }

        /// <summary>
        /// Invoked through LoadPluginFuncDelegate with the plug-in ID as parameter; a non-string
        /// parameter makes the cast throw InvalidCastException.
        /// </summary>
        private object LoadPluginFunc(object parameter) {
            string pluginUID = (string) parameter;            
            if (plugins == null) {
                throw new InvalidOperationException("The Plugin Manager is not initialized.");
            }
            return plugins.LoadPlugin(pluginUID);
            
        }

        #region ICommandManager Members
        
        /// <summary>
        /// Gets the command list.
        /// </summary>
        /// <value>The command list.</value>
        public ICollection<ICommand> CommandList {
            // Returns the dictionary's live value collection without taking the lock.
            get { return commands.Values; }
        }

        /// <summary>
        /// Gets the command groups.
        /// </summary>
        /// <value>The command groups.</value>
        public ICollection<ICommandGroup> GroupList {
            get { return commandGroups.Values; }
        }

        /// <summary>
        /// Gets the command with the specified UID.
        /// </summary>
        /// <param name="commandUID">The command UID.</param>
        /// <returns></returns>
        public ICommand GetCommand(string commandUID) {
            // Unlike TryGetCommand, both an empty UID and an unknown UID throw.
            if (string.IsNullOrEmpty(commandUID)) {
                throw new ArgumentNullException("commandUID");
            }
            ICommand command;
            lock (commands) {
                if (!commands.TryGetValue(commandUID, out command)) {
                    throw new ArgumentException(string.Format("The command '{0}' is not registered.", commandUID), "commandUID");
                }
            }
            return command;
        }

        /// <summary>
        /// Tries to get the command with the specified UID.
        /// </summary>
        /// <param name="commandUID">The command UID.</param>
        /// <param name="command">A command or null, if the command is not found.</param>
        /// <returns>True, if a command is found; otherwise, false.</returns>
        public bool TryGetCommand(string commandUID, out ICommand command) {
            // command is null on every false return, including an empty UID.
            command = null;
            if (string.IsNullOrEmpty(commandUID)) {
                return false;
            }
            lock (commands) {
                if (!commands.TryGetValue(commandUID, out command)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the command group with the specified name.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <returns></returns>
        public ICommandGroup GetCommandGroup(string groupName) {
            if (string.IsNullOrEmpty(groupName)) {
                throw new ArgumentNullException("groupName");
            }
            ICommandGroup group;
            // Lookup is case-sensitive; Initialize's case correction does not apply here.
            if (!commandGroups.TryGetValue(groupName, out group)) {
                throw new ArgumentException(string.Format("The command group '{0}' is not registered.", groupName), "groupName");
            }
            return group;
        }

        /// <summary>
        /// Tries to get the command group with the specified name.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="group">A group or null if the group is not found.</param>
        /// <returns>True if a group is found; otherwise, false.</returns>
        public bool TryGetCommandGroup(string groupName, out ICommandGroup group) {
            group = null;
            if (string.IsNullOrEmpty(groupName)) {
                return false;
            }
            if (!commandGroups.TryGetValue(groupName, out group)) {
                return false;
            }
            return true;
        }

        
        /// <summary>
        /// Runtime registration with no plug-in ID; errors throw instead of being traced.
        /// </summary>
        public void RegisterGroup(string groupName, string groupText) {
            InternalRegisterGroup(null, groupName, groupText, true);
        }

        /// <summary>
        /// Adds the command.
        /// </summary>
        /// <param name="commandUID">The command UID.</param>
        /// <param name="pluginId">The plug-in ID.</param>
        /// <param name="text">The text.</param>
        /// <param name="hint">The hint.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="flags">The flags.</param>
        /// <returns></returns>
        public ICommand AddCommand(string commandUID, string pluginId, string text, string hint, string icon, CommandFlags flags) {
            if (string.IsNullOrEmpty(commandUID)) {
                throw new ArgumentNullException("commandUID");
            }
            // The UID must split on '.' into exactly two parts: "File.Open" gives group "File" and
            // command "Open", while "File" or "A.B.C" throws.
            string[] parsedUID = commandUID.Split('.');
            if (parsedUID.Length != 2) {
                throw new ArgumentException(string.Format("The '{0}' is not a valid command UID.", commandUID), "commandUID");
            }
            string groupName = parsedUID[0];
            string commandName = parsedUID[1];
            // Commands added here are flagged as added at runtime, which is what lets
            // RemoveCommand delete them; errors, including a duplicate UID, throw.
            return InternalRegisterCommand(pluginId, groupName, commandName, true, text, hint, icon, flags, true);            
        }

        /// <summary>
        /// Removes the command at runtime.
        /// </summary>
        /// <param name="commandUID">The command UID.</param>
        public void RemoveCommand(string commandUID) {
            
            if (string.IsNullOrEmpty(commandUID)) {
                throw new ArgumentNullException("commandUID");
            }

            ICommand command;
            lock (commands) {
                if (!commands.TryGetValue(commandUID, out command)) {
                    throw new ArgumentException(string.Format("The command '{0}' is not registered.", commandUID), "commandUID");
                }
                // Every stored value is a Command, so the cast holds; commands loaded by
                // Initialize are rejected here.
                if (((Command)command).IsAddedAtRuntime == false) {
                    throw new ArgumentException(string.Format("The command '{0}' cannot be removed, because it was not added at runtime.", commandUID));                
                }

                // Only the commands dictionary changes; an entry already cached in defaultTargets
                // for this command stays there.
                commands.Remove(command.UID);
            }
        }

        /// <summary>
        /// Gets the default command target.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public ICommandTarget GetDefaultCommandTarget(ICommand command) {
            
            if (command == null) {
                throw new ArgumentNullException("command");
            }

            ICommandTarget target;
            // The lock makes the check and the insertion atomic, so each command object gets
            // exactly one cached target.
            lock (defaultTargets) {
                if (!defaultTargets.TryGetValue(command, out target)) {

                    IPluginManager plugins = this.plugins;
                    // If the owning plug-in is already loaded, the link wraps it directly;
                    // otherwise the link receives the loader delegate and the plug-in ID instead
                    // of the plug-in being loaded now.
                    if (plugins != null && plugins.IsPluginLoaded(command.PluginID)) {
                        target = new CommandTargetLink(this.plugins.LoadPlugin(command.PluginID));
                    } else {                     
                        target = new CommandTargetLink(LoadPluginFuncDelegate, command.PluginID);
                    }
                    defaultTargets[command] = target;
                }
            }
            return target;
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="context">The context.</param>
        /// <param name="source">The source.</param>
        /// <returns>True, if the command was filtered.</returns>
        public bool UpdateCommand(ICommand command, object context, object source) {
            
            if (command == null) {
                throw new ArgumentNullException("command");
            }

            // Commands created by this class are reset before routing, so each update starts from
            // the reset state rather than the previous result; other ICommand implementations are
            // passed on as they are.
            Command internalCommand = command as Command;
            if (internalCommand != null) {
                internalCommand.ResetState();
            }

            // Filters get the first say; a true result means a filter handled the command, and the
            // default target is then neither built nor asked.
            if (commandFilters.UpdateCommand(command, context, source)) {
                return true;
            }

            ICommandTarget target = GetDefaultCommandTarget(command);
            return target.UpdateCommand(command, context, source);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="context">The context.</param>
        /// <param name="source">The source.</param>
        /// <returns>True, if the command was filtered.</returns>
        public bool ExecuteCommand(ICommand command, object context, object source) {
            
            if (command == null) {
                throw new ArgumentNullException("command");
            }

            // Same order as UpdateCommand, with filters first and the default target only when no
            // filter returns true, but without a state reset.
            if (commandFilters.ExecuteCommand(command, context, source)) {
                return true;
            }

            ICommandTarget target = GetDefaultCommandTarget(command);
            return target.ExecuteCommand(command, context, source);
        }

        /// <summary>
        /// Gets the command filter list.
        /// </summary>
        /// <value>The command filter list.</value>
        public IList<ICommandTarget> CommandFilterList {
            get { return readonlyCommandFilters; }
        }

        /// <summary>
        /// Adds the command filter.
        /// </summary>
        /// <param name="commandTarget">The command filter.</param>
        public void AddCommandFilter(ICommandTarget commandTarget) {
            if (commandTarget == null) {
                throw new ArgumentNullException("commandTarget");
            }
            // The change shows through CommandFilterList at once, since that view wraps this same
            // list.
            commandFilters.Add(commandTarget);
        }

        /// <summary>
        /// Removes the command filter.
        /// </summary>
        /// <param name="commandTarget">The command filter.</param>
        public void RemoveCommandFilter(ICommandTarget commandTarget) {
            if (commandTarget == null) {
                throw new ArgumentNullException("commandTarget");
            }
            commandFilters.Remove(commandTarget);
        }

        #endregion

    }
}
