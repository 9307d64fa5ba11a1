/*
 * Runs the synchronization of one configured entry across its sync types and any sub-locations,
 * and leaves the actual transfer to subclasses. A subclass supplies Data and overrides
 * StartSynchronization. DoSynchronization drives each pass: it resets the shared SyncContainer,
 * reads the history file, calls StartSynchronization, then either shows a preview dialog or saves
 * the history. When the user confirms a preview, a real pass follows for the same sync type, using
 * the white and black lists picked in the dialog. Progress and results reach callers through
 * SyncContainer fields and through IsFinished, CurrentSyncLocation and CurrentSyncNumber.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DeskConnect.Helper;
using DeskConnect.Properties;
using DeskConnect.synchronize;
using log4net;

namespace DeskConnect
{
	public abstract class SyncEntrySettings
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Public fields that back SyncWithPreview and IsAutoSync. DoSynchronization copies both
		/// once at its start, so a change made during a run only counts from the next run.
		/// </summary>
		public bool Syncwithpreview;
		public bool Autosync;

		protected SyncEntrySettings()
		{
		}

		private int _currentsyncnr;
		private bool _isfinished;
		private ISyncLocation _currentSyncLocation;
		private System.Drawing.Rectangle _parentWindowRectangle;
		private bool _abort;

		/// <summary>
		/// UNKNOWN means no override, so CurrentSyncType falls back to the entry's configured
		/// Data.SyncType while Data exists.
		/// </summary>
		private SyncEntryData.SyncTypeEnum _currentSyncType = SyncEntryData.SyncTypeEnum.UNKNOWN;

		public bool SyncWithPreview
		{
			get { return Syncwithpreview; }
			set { Syncwithpreview = value; }
		}

		public SyncEntryData.SyncTypeEnum CurrentSyncType
		{
			get
			{
				if (_currentSyncType == SyncEntryData.SyncTypeEnum.UNKNOWN && Data != null)
				{
					return Data.SyncType;
				}
				return _currentSyncType;
			}
			set { _currentSyncType = value; }
		}

		/// <summary>
		/// Also copies the value onto Data.SyncContainer.Abort when both exist. DoSynchronization
		/// clears the container flag at its start but leaves _abort as it was.
		/// </summary>
		public bool Abort
		{
			get { return _abort; }
			set
			{
				_abort = value;
				if (Data != null && Data.SyncContainer != null)
				{
					Data.SyncContainer.Abort = value;
				}
			}
		}

		public System.Drawing.Rectangle ParentWindowRectangle
		{
			get { return _parentWindowRectangle; }
			set { _parentWindowRectangle = value; }
		}

		public bool IsAutoSync
		{
			get { return Autosync; }
			set { Autosync = value; }
		}

		public abstract SyncEntryData Data { get; }

		/// <summary>
		/// Any non-null sync type of this entry that has the same history path, or else the same
		/// local path, makes the result false; paths are compared as exact strings. Example: a sync
		/// type with history "a.xml" and local "b.xml" makes both IsNewFile("a.xml", "c.xml") and
		/// IsNewFile("x.xml", "b.xml") false. With no sync types the result is true.
		/// </summary>
		public virtual bool IsNewFile(string historypath, string localfilepath)
		{
			bool isnewfile = true;

			ICollection<SyncTypeData> synctypes = Data.SyncTypes.Values;

			if (synctypes != null)
			{
				foreach (SyncTypeData synctypedata in synctypes)
				{
					if (synctypedata != null)
					{
						if (synctypedata.SyncHistoryPath == historypath)
						{
							isnewfile = false;
						}
						else
						{
							if (synctypedata.LocalFilePath == localfilepath)
							{
								isnewfile = false;
							}
						}
					}
				}
			}
			return isnewfile;
		}

		/// <summary>
		/// The base shows no dialog and returns false; an override returns true only when its
		/// dialog was accepted.
		/// </summary>
		public virtual bool CallPropertyForm(IWin32Window parent)
		{
			return false;
		}

		/// <summary>
		/// Called once per pass by DoSynchronization, after the history file is read. The base does
		/// nothing, so no data moves unless a subclass overrides it. An override may throw
		/// NotChangedException to end the pass quietly.
		/// </summary>
		internal virtual void StartSynchronization(SyncTypeData synctypedata)
		{
		}

		/// <summary>
		/// A UserAbortException ends the whole run silently. Any other exception stops all
		/// remaining sync types and is reported through ProgressError and HasError. Both paths
		/// still reach the closing block that sets IsFinished.
		/// </summary>
		public void DoSynchronization()
		{
			// Set from the first real pass that reports changed entries and written to the
			// statistics after all sync types, so a later pass without changes cannot clear it.
			bool hasentrieschanged = false;
			try
			{
				// Cleared so that an abort left over from an earlier run does not stop this one.
				Data.SyncContainer.Abort = false;

				// Puts the entry name into the log4net "position" context for the log lines that
				// follow.
				log4net.MDC.Set("position", Data.Name);

				_currentSyncLocation = Data;
				_isfinished = false;
				bool autoclose = IsAutoSync;
				bool synchPreview = Syncwithpreview;

				// Empties the status and error buffers from the previous run.
				Data.SyncContainer.ProgressStatusBuffer.Remove(0, Data.SyncContainer.ProgressStatusBuffer.Length);
				Data.SyncContainer.ProgressErrorBuffer.Remove(0, Data.SyncContainer.ProgressErrorBuffer.Length);

				ICollection<SyncTypeData> synctypes = _currentSyncLocation.SyncTypes.Values;
				IEnumerator<SyncTypeData> synctypeEnumerator = synctypes.GetEnumerator();
				while (synctypeEnumerator.MoveNext())
				{
					// Each sync type starts with the entry itself (index 0, location Data). The
					// do-while then walks Data.SyncSubLocations and ends when the index becomes
					// -1.
					_currentsyncnr = 0;
					_currentSyncLocation = Data;
					SyncTypeData synctypedata = synctypeEnumerator.Current;
					do
					{
						Data.SyncContainer.IsFinished = false;
						Data.SyncContainer.ErrorCount = 0;
						Data.SyncContainer.HasError = false;
						Data.SyncContainer.AutoClose = autoclose;
						Data.SyncContainer.SyncTypeData = synctypedata;

						// An inactive sync type skips the inner loop and only gets a status
						// message, but its sub-locations are still visited.
						bool isSyncEntryDeaktiviert = !synctypedata.Active;
						// True only on the first pass of the inner loop. It makes ReadSync's
						// second argument false on that pass and true afterwards, and it forces a
						// preview when no history file exists yet.
						bool isNewFile = true;

						Data.SyncPreview = synchPreview;
						Data.SyncContainer.ClearBlackWhiteList();

						if (!synctypedata.Active)
						{
							Data.SyncContainer.ProgressStatus = String.Format(Sprache.global_nosyncdeaktiv, Data.Name);
						}
                        
						// Each iteration is one pass, and the loop ends once a pass sets
						// isSyncEntryDeaktiviert. A confirmed preview leaves it false, so the loop
						// runs exactly one more, real pass.
						while (isSyncEntryDeaktiviert == false)
						{
							try
							{
								Data.SyncContainer.CloseOnSuccess = Settings.Default.closeaftersuccess;
								Data.SyncContainer.MaxProgressValue = 100;
								Data.SyncContainer.CurrentProgressValue = 1;
								Data.SyncContainer.DoSaveSyncContainer = false;

								string syncName;
								if (synctypedata.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.APPOINTMENT)
								{
									syncName = _currentSyncLocation.Name + " (" + Sprache.sprev_type_0 + ")";
								}
								else
								{
									syncName = _currentSyncLocation.Name + " (" + Sprache.sprev_type_1 + ")";
								}

								Data.SyncContainer.ProgressStatus = String.Format(Data.SyncPreview ? Sprache.global_syncstate1preview : Sprache.global_syncstate1, syncName);

								Log.Info(!Data.SyncPreview
											 ? String.Format(Sprache.global_syncstart, syncName)
											 : String.Format(Sprache.global_syncpreviewstart, syncName));

								Data.SyncContainer.ClearSyncContainer(true);

								Data.SyncContainer.SyncStatistikData.ResetData();

								string syncpath = synctypedata.SyncHistoryPath;
								string synchistorypath = System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePath, syncpath);
								Data.SyncContainer.ProgressStatus = Sprache.global_syncstate2;
								Data.SyncContainer.CurrentProgressValue = 2;

								// An empty history file is not read. A missing one on the first
								// pass turns that pass into a preview even when preview was off,
								// so the user confirms before the first real sync.
								if (System.IO.File.Exists(synchistorypath))
								{
									System.IO.FileInfo fileinfo = new System.IO.FileInfo(synchistorypath);
									if (fileinfo.Length > 0)
									{
										Data.SyncContainer.ReadSync(synchistorypath, !isNewFile);
									}
								}
								else
								{
									if (isNewFile)
									{
										Data.SyncPreview = true;
									}
								}

								Data.SyncContainer.ResourceManager = Sprache.ResourceManager;

								StartSynchronization(synctypedata);

								Data.SyncContainer.ProgressStatus = Sprache.global_syncstate3;

								// The status text depends on ErrorCount: 0 gives the success text,
								// 1 gives the singular text, and for example 3 is formatted into
								// the plural text.
								if (!Data.SyncContainer.HasError)
								{
									if (Data.SyncPreview)
									{
										Data.SyncContainer.ProgressStatus = Sprache.global_syncstate4preview;
									}
									else
									{
										if (Data.SyncContainer.ErrorCount == 0)
											Data.SyncContainer.ProgressStatus = Sprache.global_syncstate4;
										else if (Data.SyncContainer.ErrorCount == 1)
											Data.SyncContainer.ProgressStatus = Sprache.syncmsg_tw3_1;
										else
											Data.SyncContainer.ProgressStatus = String.Format(Sprache.syncmsg_tw3, Data.SyncContainer.ErrorCount);
									}
								}
								// In a preview with changes, the dialog decides what happens next.
								// A preview without changes ends the pass, and history is saved
								// only if the container's DoSaveSyncContainer flag was set during
								// the pass.
								if (Data.SyncPreview)
								{
									Log.Info(String.Format(Sprache.global_syncpreviewende, syncName));
									SyncStatistikData statdata = Data.SyncContainer.SyncStatistikData;
									if (statdata.HasEntriesChanged)
									{
										SyncStatistik sv = new SyncStatistik
										                   	{
										                   		RemoteName = _currentSyncLocation.Name,
										                   		ResourceManager = Sprache.ResourceManager,
										                   		Data = Data.SyncContainer.SyncStatistikData
										                   	};
										sv.Data.LastSync = synctypedata.LastSync.ToShortDateString() + " " + synctypedata.LastSync.ToLongTimeString();
										sv.Data.SyncSyncEntryType = synctypedata.SyncSyncEntryType;
										// Centres the dialog over the parent rectangle. For
										// example Left 100, Width 800 and a dialog width of 400
										// give x = 100 + 400 - 200 = 300.
										sv.Location = new System.Drawing.Point(_parentWindowRectangle.Left + _parentWindowRectangle.Width / 2 - sv.Size.Width / 2,
										                                       _parentWindowRectangle.Top + _parentWindowRectangle.Height / 2 - sv.Size.Height / 2);
										if (sv.ShowDialog() == DialogResult.OK)
										{
											// Each of the four lists chosen in the dialog replaces
											// the matching container list. Entries without an ID
											// are logged and skipped, and the ID is used as both
											// key and value.
											LinkedList<SyncStatistikEntry> synclist;

											synclist = sv.Data.RemoteWhitelist;
											Data.SyncContainer.RemoteWhiteList.Clear();
											if (synclist != null && synclist.Count > 0)
											{
												foreach (SyncStatistikEntry entry in synclist)
												{
													if (entry.ID != null)
													{
														Data.SyncContainer.RemoteWhiteList.Add(entry.ID, entry.ID);
													}
													else
													{
														Log.Error("Key == null, RemoteWhiteList: " + entry.Text);
													}
												}
											}
											synclist = sv.Data.RemoteBlacklist;
											Data.SyncContainer.RemoteBlackList.Clear();
											if (synclist != null && synclist.Count > 0)
											{
												foreach (SyncStatistikEntry entry in synclist)
												{
													if (entry.ID != null)
													{
														Data.SyncContainer.RemoteBlackList.Add(entry.ID, entry.ID);
													}
													else
													{
														Log.Error("Key == null, RemoteBlackList: " + entry.Text);
													}
												}
											}
											synclist = sv.Data.LocalBlacklist;
											Data.SyncContainer.LocalBlackList.Clear();
											if (synclist != null && synclist.Count > 0)
											{
												foreach (SyncStatistikEntry entry in synclist)
												{
													if (entry.ID != null)
													{
														Data.SyncContainer.LocalBlackList.Add(entry.ID, entry.ID);
													}
													else
													{
														Log.Error("Key == null, LocalBlackList: " + entry.Text);
													}
												}
											}
											synclist = sv.Data.LocalWhitelist;
											Data.SyncContainer.LocalWhiteList.Clear();
											if (synclist != null && synclist.Count > 0)
											{
												foreach (SyncStatistikEntry entry in synclist)
												{
													if (entry.ID != null)
													{
														Data.SyncContainer.LocalWhiteList.Add(entry.ID, entry.ID);
													}
													else
													{
														Log.Error("Key == null, LocalWhiteList: " + entry.Text);
													}
												}
											}
											// Keeps the inner loop running, so the next pass is a
											// real sync with the chosen lists.
											isSyncEntryDeaktiviert = false;
											Data.SyncPreview = false;
										}
										else
										{
											Data.SyncContainer.ProgressStatus = Sprache.global_syncstate9;
											// Cancelling ends this sync type with no real sync and
											// no history save.
											isSyncEntryDeaktiviert = true;
										}
									}
									else
									{
										Data.SyncContainer.ProgressStatus = Sprache.global_syncstate10;
										isSyncEntryDeaktiviert = true;
										if (Data.SyncContainer.DoSaveSyncContainer)
										{
											SaveSyncHistory(synctypedata);
										}
									}
								}
								else
								{
									// LastSync is stamped even when the pass had errors. History
									// is saved and changes are counted only when HasError is
									// false.
									Data.SyncContainer.SyncTypeData.LastSync = DateTime.Now;
									if (!Data.SyncContainer.HasError)
									{
										SaveSyncHistory(synctypedata);
										if (!hasentrieschanged)
										{
											hasentrieschanged = Data.SyncContainer.SyncStatistikData.HasEntriesChanged;
										}
									}
									Log.Info(String.Format(Sprache.global_syncende, syncName));

									isSyncEntryDeaktiviert = true;
									Data.SyncContainer.SyncStatistikData.SynchronizationDone = true;
								}
							}
							catch (NotChangedException e)
							{
								// Thrown for example by StartSynchronization when nothing changed.
								// It ends the pass as done, with no error and no history save.
								Data.SyncContainer.ProgressStatus = e.Message;
								Log.Info(e.Message);
								isSyncEntryDeaktiviert = true;
								Data.SyncContainer.SyncStatistikData.SynchronizationDone = true;
							}
							isNewFile = false;
						}
						if (Data.SyncSubLocations != null && Data.SyncSubLocations.Count > _currentsyncnr)
						{
							synctypedata = null;
							while (synctypedata == null && Data.SyncSubLocations.Count > _currentsyncnr)
							{
								_currentSyncLocation = Data.SyncSubLocations[_currentsyncnr];

								if ((_currentSyncLocation.SyncTypes.AppointmentSyncType != null)
								    && (synctypeEnumerator.Current.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.APPOINTMENT)
									)
								{
									synctypedata = _currentSyncLocation.SyncTypes.AppointmentSyncType;
								}
								else if ((_currentSyncLocation.SyncTypes.TodoSyncType != null)
								         && (synctypeEnumerator.Current.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.TODO)
									)
								{
									synctypedata = _currentSyncLocation.SyncTypes.TodoSyncType;
								}
								_currentsyncnr++;
							}
							if (synctypedata == null)
							{
								// -1 ends the do-while for this top-level sync type.
								_currentsyncnr = -1;
							}
							Data.SyncContainer.SyncTypeData = synctypedata;
						}
						else
						{
							_currentsyncnr = -1;
						}
					} while (_currentsyncnr != -1);
				}
				Data.SyncContainer.SyncStatistikData.HasEntriesChanged = hasentrieschanged;
			}
			catch (UserAbortException)
			{
			}
			catch (Exception e)
			{
				// The message goes to ProgressError, and HasError is set so the caller can see the
				// run failed.
				Data.SyncContainer.ProgressError = String.Format(Sprache.global_errormessage, e.Message);
				Data.SyncContainer.HasError = true;
				string[] args = new string[]
				                	{
				                		e.Message + " / " + e.TargetSite,
				                		null,
				                		Data.SyncContainer.CurrentSyncEntry
				                	};
				Exception ex = e.GetBaseException();
				if (ex != null && ex != e)
				{
					Log.Error("Es ist ein Fehler aufgetreten", e);
				}
				else
				{
					Log.Error("Es ist ein Fehler aufgetreten", e);
				}
			}
			// Runs after success, abort or handled error: it marks the run finished and fills the
			// progress bar.
			Data.SyncContainer.IsFinished = true;
			_isfinished = true;
			if (Data.SyncContainer != null)
			{
				Data.SyncContainer.CurrentProgressValue = Data.SyncContainer.MaxProgressValue;
			}
			// CloseOnSuccess is loaded from Settings at the start of each pass and written back
			// here, so a change made on the container during the run is kept.
			Settings.Default.closeaftersuccess = Data.SyncContainer.CloseOnSuccess;
		}

		/// <summary>
		/// Uses the same base-path combination as the history read in DoSynchronization.
		/// </summary>
		private void SaveSyncHistory(SyncTypeData synctypedata)
		{
			string historypath = System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePath, synctypedata.SyncHistoryPath);
			Data.SyncContainer.WriteSync(historypath);
		}

		/// <summary>
		/// Picks the local file a pass reads and writes. The classic DeskTimer paths are used only
		/// when the source is DeskTimer and the entry itself, not a sub-location, is being synced.
		/// Otherwise the sync type named by Data.SyncSource is used. If neither gives a path, the
		/// pass's own LocalFilePath under the base path is the fallback.
		/// </summary>
		public string GetSyncSourceEntryPath(SyncTypeData synctypedata)
		{
			string dksourcepath = null;

			if (IsSyncSourceDeskTimer && Data == _currentSyncLocation)
			{
				// Desk Timer
				if (synctypedata.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.APPOINTMENT)
				{
					dksourcepath = Settings.Default.ClassicDeskTimerConfiguration.AppointmentPath;
				}
				else if (synctypedata.SyncSyncEntryType == DeskTimer.net.items.SyncEntryType.TODO)
				{
					dksourcepath = Settings.Default.ClassicDeskTimerConfiguration.TodoPath;
				}
			}
			else
			{
				SyncTypeData sourcesynctypedata = Settings.Default.GetSyncTypeById(Data.SyncSource);
				if (sourcesynctypedata != null)
				{
					dksourcepath = System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePath,
					                                      sourcesynctypedata.LocalFilePath);
				}
			}
			return dksourcepath ?? System.IO.Path.Combine(Settings.Default.BaseConfiguration.BasePath, synctypedata.LocalFilePath);
		}

		/// <summary>
		/// Either the entry itself or the sub-location being synced; only DoSynchronization sets
		/// it.
		/// </summary>
		public ISyncLocation CurrentSyncLocation
		{
			get { return _currentSyncLocation; }
		}

		/// <summary>
		/// Index of the next sub-location to check during a run, or -1 once they are used up.
		/// </summary>
		public int CurrentSyncNumber
		{
			get { return _currentsyncnr; }
			set { _currentsyncnr = value; }
		}

		public bool IsFinished
		{
			get { return _isfinished; }
		}

		/// <summary>
		/// True when SyncSource names one of this entry's own sync types.
		/// </summary>
		public bool IsSyncSourceEigeneDatei
		{
			get { return Data.SyncTypes.ContainsSyncID(Data.SyncSource); }
		}

		public bool IsSyncSourceDeskTimer
		{
			get { return Data.SyncSource == SyncEntrySettingsTransfer.DeskTimerSource; }
		}

		/// <summary>
		/// True only when SyncSource is set, is not DeskTimer and is not one of this entry's own
		/// sync types.
		/// </summary>
		public bool IsSubentry
		{
			get
			{
				bool issubentry;
				if (Data.SyncSource == null || IsSyncSourceDeskTimer)
					issubentry = false;
				else if (IsSyncSourceEigeneDatei)
				{
					issubentry = false;
				}
				else
				{
					issubentry = true;
				}
				return issubentry;
			}
		}
	}
}
