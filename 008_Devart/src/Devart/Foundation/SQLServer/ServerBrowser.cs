/*
 * Keeps a shared list of SQL Server instances registered on the local machine and a list of
 * instances found on the network by the SQLOLEDB enumerator. Local instances are read
 * synchronously when the singleton is created and again on RefreshLocalServers. Remote enumeration
 * runs as an AsyncTask, and its completion handler fills the remote list with the names not
 * already in the local list. Callers see both lists through read-only wrappers over the same list
 * objects, so contents change in place after each refresh, with started and completed events
 * around each remote run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using Devart.Parallel;
using System.Data.OleDb;

namespace Devart.Foundation.SQLServer
{
	/// <summary>
	/// Represents an object that allows to enumerate available <see cref="System.Data.SqlClient.SqlConnection">SQL Server</see> instances.
	/// </summary>
	public sealed class ServerBrowser
	{
		#region Private Members

		/// <summary>
		/// Created by the static initializer, so the local registry scan runs when the type is
		/// first used.
		/// </summary>
		private static ServerBrowser instance = new ServerBrowser();

		/// <summary>
		/// Set while a remote enumeration is pending and cleared in its completion handler.
		/// </summary>
		private AsyncTask fRefreshRemoteTask = null;

		private List<string> fLocalServers;
		private List<string> fRemoteServers;
		/// <summary>
		/// The wrappers are created once over the live lists, so later refreshes show through them
		/// without new collections.
		/// </summary>
		private ReadOnlyCollection<string> fLocalServersIList;
		private ReadOnlyCollection<string> fRemoteServersIList;
		private EventHandler fRemoteServersRefreshStarted;
		private EventHandler fRemoteServersRefreshCompleted;

		private ServerBrowser()
		{
			fLocalServers = new List<string>();
			fRemoteServers = new List<string>();
			fLocalServersIList = new ReadOnlyCollection<string>(fLocalServers);
			fRemoteServersIList = new ReadOnlyCollection<string>(fRemoteServers);

			RefreshLocalServers();
		}

		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// Gets a shared instance of <see cref="Devart.Foundation.SQLServer.ServerBrowser">ServerBrowser</see> class.
		/// </summary>
		public static ServerBrowser Instance { get { return instance; } }

		/// <summary>
		/// Returns a list of available <see cref="System.Data.SqlClient.SqlConnection">SQL Server</see> instances found.
		/// </summary>
		public IList<string> LocalServers { get { return fLocalServersIList; } }

		/// <summary>
		/// Returns a list of available <see cref="System.Data.SqlClient.SqlConnection">SQL Server</see> instances found in network.
		/// </summary>
		public IList<string> RemoteServers
		{
			get { return fRemoteServersIList; }
		}

		/// <summary>
		/// Gets true if the enumeration of remote servers with SQLOLEDB.Enumerator is currently in process; otherwise, false.
		/// </summary>
		public bool IsRemoteServersRefreshing { get { return fRefreshRemoteTask != null && !fRefreshRemoteTask.IsCompleted; } }

		#endregion

		#region Public Events

		/// <summary>
		/// Occurs when the enumeration of remote servers with SQLOLEDB.Enumerator is started.
		/// </summary>
		public event EventHandler RemoteServersRefreshStarted
		{
			add
			{
				EventHandler currValue = fRemoteServersRefreshStarted;
				EventHandler tmpValue;
				do
				{
					tmpValue = currValue;
					EventHandler newValue = (EventHandler)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fRemoteServersRefreshStarted, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				EventHandler currValue = fRemoteServersRefreshStarted;
				EventHandler tmpValue;
				do
				{
					tmpValue = currValue;
					EventHandler newValue = (EventHandler)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fRemoteServersRefreshStarted, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		/// <summary>
		/// Occurs when the enumeration of remote servers with SQLOLEDB.Enumerator is completed.
		/// </summary>
		public event EventHandler RemoteServersRefreshCompleted
		{
			add
			{
				EventHandler currValue = fRemoteServersRefreshCompleted;
				EventHandler tmpValue;
				do
				{
					tmpValue = currValue;
					EventHandler newValue = (EventHandler)Delegate.Combine(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fRemoteServersRefreshCompleted, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
			remove
			{
				EventHandler currValue = fRemoteServersRefreshCompleted;
				EventHandler tmpValue;
				do
				{
					tmpValue = currValue;
					EventHandler newValue = (EventHandler)Delegate.Remove(tmpValue, value);
					currValue = System.Threading.Interlocked.CompareExchange(ref fRemoteServersRefreshCompleted, newValue, tmpValue);
				} while (currValue != tmpValue);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initiates an asynchronous request to enumerate available SQL Server instances with SQLOLEDB.Enumerator.
		/// </summary>
		public void BeginRefreshRemoteServers()
		{
			// A call during a running enumeration is ignored, so only one task and one Completed
			// subscription exist at a time.
			if (IsRemoteServersRefreshing)
				return;

			// The started handlers receive null event arguments, unlike the completed handlers.
			if (fRemoteServersRefreshStarted != null)
				fRemoteServersRefreshStarted(this, null);

			fRefreshRemoteTask = new AsyncTask(new Func<AsyncTask, object>(EnumRemoteServers));
			fRefreshRemoteTask.Completed += new EventHandler(RefreshRemoteTask_Completed);
			fRefreshRemoteTask.Start();
		}

		/// <summary>
		/// Enumerates SQL Server instances installed on the local machine.
		/// </summary>
		public void RefreshLocalServers()
		{
			// Rebuilds from scratch: the native registry view, then, in a 64-bit process (pointer
			// size 8), the 32-bit view under Wow6432Node, then sorts.
			fLocalServers.Clear();
			string[] servers = GetInstalledSqlServers(@"SOFTWARE\Microsoft\Microsoft SQL Server\");
			if (servers != null && servers.Length > 0)
				fLocalServers.AddRange(servers);
			if (IntPtr.Size == 8)
			{ 
				servers = GetInstalledSqlServers(@"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server\");
				if (servers != null && servers.Length > 0)
					fLocalServers.AddRange(servers);
			}
			fLocalServers.Sort();
		}

		#endregion

		#region Private Methods

		private static string[] GetInstalledSqlServers(string keyPath)
		{
			string[] result = null;
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
			{
				// Returns null when the key is missing, has no values, or InstalledInstances is
				// not a string array.
				if (key != null && key.ValueCount > 0)
				{
					result = key.GetValue("InstalledInstances") as string[];
					if (result != null)
					{
						string s = Environment.MachineName;
						for (int i = 0; i < result.Length; i++)
							result[i] = result[i].Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase) ? s : s + @"\" + result[i];
					}
				}
			}
			return result;
		}

		private static object EnumRemoteServers(AsyncTask task)
		{
			List<string> result = new List<string>();
			// The first column of each row is taken as the server name; repeated names are
			// dropped.
			using (OleDbDataReader r = OleDbEnumerator.GetEnumerator(Type.GetTypeFromProgID("SQLOLEDB Enumerator")))
			{
				while (r.Read())
				{
					// Cancellation is checked per row; the null result makes the completion
					// handler leave the remote list empty.
					if (task.State == TaskState.Canceled)
					{
						result.Clear();
						return null;
					}
					object[] values = new object[r.FieldCount];
					r.GetValues(values);
					if (!result.Contains((string)values[0]))
						result.Add((string)values[0]);
				}
			}
			return result;
		}

		private void RefreshRemoteTask_Completed(object sender, EventArgs e)
		{
			// The task field is cleared before the completed event fires, so
			// IsRemoteServersRefreshing is false and a handler may start a new refresh.
			fRefreshRemoteTask.Completed -= new EventHandler(RefreshRemoteTask_Completed);
			IList<string> result = fRefreshRemoteTask.Result as IList<string>;
			fRefreshRemoteTask = null;
			fRemoteServers.Clear();
			if (result != null)
			{
				foreach (string s in result)
					if (!fLocalServers.Contains(s))
						fRemoteServers.Add(s);
				fRemoteServers.Sort();
			}
			if (fRemoteServersRefreshCompleted != null)
				fRemoteServersRefreshCompleted(this, EventArgs.Empty);
		}

		#endregion
	}
}
