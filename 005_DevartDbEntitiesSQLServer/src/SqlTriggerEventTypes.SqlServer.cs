/*
 * Describes trigger events. Each SqlTriggerEventType carries an internal id, a name, a parent
 * group and a minimum server version, all set at construction. SqlTriggerEventGroup is an event
 * that reports IsGroup as true and lists its child events through Events. Both constructors are
 * internal, so only code in this assembly can create instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{

  #pragma warning disable 1591

	public class SqlTriggerEventType
	{
		int m_id;
		string m_name;
		SqlTriggerEventGroup m_group;
		Version m_minServerVersion;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal SqlTriggerEventType(int id, string name, SqlTriggerEventGroup group, Version minServerVersion)
		{
			m_id = id;
			m_name = name;
			m_group = group;
			m_minServerVersion = minServerVersion;
		}

		public virtual bool IsGroup { [MethodImpl(MethodImplOptions.NoInlining)] get { return false; } }
		internal int ID { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_id; } }
		public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_name; } }
		public SqlTriggerEventGroup Group { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_group; } }
		public Version MinServerVersion { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_minServerVersion; } }
	}

	public sealed class SqlTriggerEventGroup : SqlTriggerEventType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal SqlTriggerEventGroup(int id, string name, SqlTriggerEventGroup group, Version minServerVersion) :
			base(id, name, group, minServerVersion)
		{
		}

		public override bool IsGroup
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
		}

		/// <summary>
		/// The constructor leaves this null, and assembly code fills it. Events returns this same
		/// array, so it is null until assigned, and as a fixed-size IList its Add and Remove throw
		/// NotSupportedException.
		/// </summary>
		internal SqlTriggerEventType[] events;
		public IList<SqlTriggerEventType> Events
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return events; }
		}
	}

  #pragma warning restore 1591

}
