/*
 * Downloads files from, and uploads files to, HTTP(S) or FTP addresses, reporting each phase to an
 * optional progress indicator, an optional status sink and the logger. ReadUrl records the remote
 * length and timestamp in RemoteState and compares them with QueryState, so it can return early
 * without copying when nothing changed. It also sets HasChanged and Writable and keeps the first
 * characters it reads for GetFirstChars. WriteUrl uploads to FTP, either directly or through a
 * ".temp" file that is renamed into place after the old target is moved to ".bak". Over HTTP(S) it
 * posts the file as multipart form data. LockRemote and UnlockRemote bracket FTP work with a
 * ".lck" file, and each request's proxy is rebuilt from application settings.
 */
using System;
using System.Resources;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using DeskConnect.synchronize;
using DeskTimer.net.Connectors;
using DeskTimer.net.helper;
using log4net;
using System.Reflection;

namespace  DeskConnect.Helper
{
	public class UrlFileTransferHelper
	{
        /// <summary>
        /// Filled by ReadUrl and by the HTTP branch of WriteUrl. It lives as long as this instance,
        /// so a response without a positive length keeps the Length recorded by an earlier call.
        /// </summary>
        DeskConnect.synchronize.SyncEntryState _remotestate = new DeskConnect.synchronize.SyncEntryState();
	    /// <summary>
	    /// Set to false by an HTTP(S) read and to true by an FTP read; it stays false until ReadUrl
	    /// has run.
	    /// </summary>
	    private bool _writable;

	    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private System.Resources.ResourceManager _resourceManager;

	    public IProgressIndicator ProgressIndicator{get;set;}

	    public IStatus Status { get;set;}
        
        /// <summary>
        /// Used for form-encoded POST bodies, multipart field and header parts, and for decoding
        /// the first characters of a download; multipart boundary markers are always encoded as
        /// ASCII.
        /// </summary>
        private Encoding _encoding = new UTF8Encoding(true);

	    /// <summary>
	    /// Reference state that each transfer compares RemoteState against. It stays null until a
	    /// caller sets QueryState.
	    /// </summary>
	    private DeskConnect.synchronize.SyncEntryState _querystate = null;
	    /// <summary>
	    /// ReadUrl sets this to true on entry and back to false only when the remote state matches
	    /// QueryState. The HTTP branch of WriteUrl can only set it to false.
	    /// </summary>
	    private bool _haschanged = false;
	    /// <summary>
	    /// Decoded text of at most the first 100 bytes of the first block of an HTTP response. It
	    /// stays null until such a response has been read.
	    /// </summary>
	    private string _firstchars;

        public System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return _resourceManager;
			}
			set
			{
				_resourceManager = value;
			}
		}

        public Encoding Encoding
        {
            get
            {
                return _encoding;
            }
            set
            {
                _encoding = value;
            }
        }

		public bool Writable
		{
			get
			{
				return _writable;

			}
		}

		public bool HasChanged
		{
			get
			{
				return _haschanged;
                
			}
		}

        public SyncEntryState RemoteState
        {
            get
            {
                return _remotestate;
            }
        }
        public SyncEntryState QueryState
        {
            get
            {
                return _querystate;
            }
            set
            {
                _querystate = value;
            }

        }
		/// <summary>
		/// Only the ftp scheme counts as writable. LockRemote and UnlockRemote use this to skip
		/// lock files for HTTP(S) targets.
		/// </summary>
		public static bool IsWritable(Uri uri)
		{
			if(uri.Scheme == Uri.UriSchemeFtp)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Accepts exactly the schemes ReadUrl handles; for any other scheme ReadUrl throws.
		/// </summary>
		internal static bool IsSupported(Uri uri)
		{
			if(uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
			{
				return true;
			}
			return false;

		}
		private string GetResourceString(string key, string defaultvalue)
		{
			return GetResourceString(key, defaultvalue, null, null);
		}
		private string GetResourceString(string key, string defaultvalue, string para1)
		{
			return GetResourceString(key, defaultvalue, para1, null);
		}
		/// <summary>
		/// Looks the key up in the resource manager. It falls back to defaultvalue when no manager
		/// is set or the key is missing, then formats with whichever parameters are given. para2 is
		/// only used when para1 is non-null. For example, ("k", "{0} von {1}", "5", "9") with k
		/// missing yields "5 von 9".
		/// </summary>
		private  string GetResourceString(string key, string defaultvalue, string para1, string para2)
		{
			string  format= null;
			if(_resourceManager != null)
			{
				format = _resourceManager.GetString(key);
			}
			if(format == null)
			{
				format = defaultvalue;
			}
			if(para1 == null )
			{
				return format;
			}
			else if(para2 == null )
			{
				return string.Format(format, para1);
			}
			else
			{
				return string.Format(format, para1, para2);
			}
		}

		/// <summary>
		/// Returns null when the proxy is disabled. Otherwise it builds a proxy from the configured
		/// URL and port; Int32.Parse throws on a non-numeric port. Credentials are added only when
		/// a user name is set. The proxy is also installed as the process-wide
		/// WebRequest.DefaultWebProxy, which affects requests made elsewhere.
		/// </summary>
		public static WebProxy GetProxyFromSettings()
		{
			WebProxy result = null;
            if (DeskConnect.Properties.Settings.Default.proxyaktiviert)
            {
                result = new WebProxy(
                    DeskConnect.Properties.Settings.Default.proxyurl,
                    Int32.Parse(DeskConnect.Properties.Settings.Default.proxyport));
                if (!string.IsNullOrEmpty(DeskConnect.Properties.Settings.Default.proxyuser))
                {
                    result.Credentials = new NetworkCredential(
                        DeskConnect.Properties.Settings.Default.proxyuser,
                        DeskConnect.Properties.Settings.Default.proxypwd);
                }
                WebRequest.DefaultWebProxy = result;
                if (DeskConnect.Properties.Settings.Default.proxybypass != null && DeskConnect.Properties.Settings.Default.proxybypass.Trim() != "")
                {
                    // Splits the bypass list on commas, semicolons or spaces and drops empty
                    // entries, so "a.local; b.local" becomes ["a.local", "b.local"].
                    char[] trenner = { ',', ';', ' ' };
                    string[] liste = DeskConnect.Properties.Settings.Default.proxybypass.Split(trenner, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < liste.Length; i++)
                    {
                        liste[i] = liste[i].Trim();
                    }
                    result.BypassList = liste;
                }
            }
			return result;

		}

		public void ReadUrl(ConnectionData data, string filename)
		{
			ReadUrl(data, filename, null);
		}

		public void ReadUrl(ConnectionData data, Stream destStream)
		{
			ReadUrl(data, destStream, null);
		}

		/// <summary>
		/// FileMode.Create truncates an existing file before the request starts. If ReadUrl returns
		/// early (remote unchanged, no request or response) or throws, the file is left empty. The
		/// file is closed in finally even on exceptions.
		/// </summary>
		public void ReadUrl(ConnectionData data, string filename, NameValueCollection parameter)
		{
			Stream destStream = null;
			try
			{
				destStream = new FileStream(filename, FileMode.Create);
				ReadUrl(data, destStream, parameter);
			}
			finally
			{
				if(destStream != null)
				{
					destStream.Close();
				}
			}

		}

		/// <summary>
		/// Marks the content as changed, then dispatches on scheme: HTTP(S) sends a GET or a
		/// form-encoded POST, FTP downloads in binary passive mode, and any other scheme throws.
		/// Before copying, the remote length and timestamp are compared with QueryState; on a match
		/// it returns with HasChanged false and writes nothing. destStream is written to but never
		/// closed here.
		/// </summary>
		public void ReadUrl(ConnectionData data, Stream destStream, NameValueCollection parameter)
		{
			_haschanged = true;
			IProgressIndicator indicator = ProgressIndicator;
			IStatus status = Status;

			string msg = GetResourceString("urlconnect_phase1","Intialisiere Verbindung zu {0}",data.Uri);
			if(indicator != null)
			{
				indicator.IsFinished = false;
				indicator.ProgressStatus = msg;
				// The progress value advances once per phase and once per block read, so its total
				// depends on the file size.
				indicator.CurrentProgressValue ++;
			}
			if(status != null)
			{	
				status.Status = msg;
			}
			Log.Debug(msg);
			Uri uri = new Uri(data.Uri);
			Stream stream= null;
			if(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
			{
				_writable = false;
    		    // The as-cast gives null when the factory returns a request that is not HTTP; that
    		    // case only reports a status and returns.
    		    HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
				try
				{
					if (request == null)
					{
						if(status != null)
						{
							status.Status = "WebRequest konnte nicht erzeugt werden";
						}
						return;
					}
					// Credentials are attached only when a user is given; the password is copied
					// as is, even if null.
					if(data.User != null)
					{
						NetworkCredential credential = new NetworkCredential();
						credential.UserName = data.User;
						credential.Password = data.Password;
						request.Credentials = credential;
					}
					if(data.CookieContainer != null)
					{
						request.CookieContainer = data.CookieContainer;
					}
					msg = GetResourceString("urlconnect_phase2","Verbindungsaufbau zu {0}",data.Uri);
					if(indicator != null)
					{
						indicator.ProgressStatus = msg;
						indicator.CurrentProgressValue ++;
					}
					if(status != null)
					{
						status.Status = msg;
					}
					Log.Info(msg);
					request.Proxy = GetProxyFromSettings();
                    // Without parameters a GET is sent. Otherwise pairs are URL-encoded and joined
                    // with '&', so {a="1", b="x y"} becomes "a=1&b=x+y".
                    if (parameter == null || parameter.Count == 0)
                    {
                        request.Method = "GET";
                    }
                    else
                    {
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                        string postdata = "";
                        for (int j = 0; j < parameter.Count; j++)
                        {
                            if (j != 0)
                            {
                                postdata += "&";
                            }
                            postdata += System.Web.HttpUtility.UrlEncode(parameter.GetKey(j))+"="+System.Web.HttpUtility.UrlEncode(parameter[j]);
                        }
                        // ContentLength is the encoded byte count, set before the body is written,
                        // because HttpWebRequest requires the written bytes to match it.
                        byte[] postbytes = _encoding.GetBytes(postdata);
                        request.ContentLength = postbytes.LongLength;
                        Stream poststream = request.GetRequestStream();
                        poststream.Write(postbytes, 0, postbytes.Length);
                        poststream.Close();
                    }

					// GetResponse throws a WebException for error status codes. That exception
					// propagates to the caller after the finally block runs.
					WebResponse response = request.GetResponse();
					stream = response.GetResponseStream();
					if(stream != null)
					{
						// ContentLength is -1 when the server sends no length. It is clamped to 0,
						// meaning unknown, which switches progress texts to the variant without a
						// total.
						long laenge = response.ContentLength;
						if(laenge <= 0)
						{
							laenge = 0;
						}
						msg = GetResourceString("urlconnect_phase3","Lese {0} Bytes vom Ziel",laenge.ToString());
						if(indicator != null && laenge != 0)
						{
							indicator.ProgressStatus = msg;
						}
						if(status != null && laenge != 0)
						{
							status.Status = msg;
						}
	                    if (laenge > 0)
	                    {
	                        _remotestate.Length = laenge;
	                    }
	                    // HTTP gives no timestamp here, so the comparison with QueryState rests on
	                    // the length and DateTime.MinValue. The empty branch below means "changed"
	                    // and falls through to the copy.
	                    _remotestate.LastSyncDate = DateTime.MinValue; // http does not give a timestamp...
	                    if (_remotestate.HasChanged(_querystate))
	                    {
                        }
                        else
	                    {
	                        _haschanged = false;
	                        msg = GetResourceString("urlconnect_phase3a", "Entfernt hat sich nicht geändert");
	                        if (indicator != null)
	                        {
	                            indicator.ProgressStatus = msg;
	                        }
	                        if (status != null)
	                        {
	                            status.Status = msg;
	                        }
	                        Log.Info(msg);
	                        return;
	                    }
						int i;
						int gelesen = 0;
						byte[] buffer = new byte[10000];
                        bool firstblock = true;
						// Copies in 10000-byte blocks until Read returns 0. That final zero-length
						// pass still writes zero bytes and advances progress once more.
						do
						{
							i = stream.Read(buffer, 0, 10000);
							gelesen += i;
							destStream.Write(buffer, 0, i);
                            if (firstblock)
                            {
                                // Only the first block is sampled. If the first Read returns 0,
                                // _firstchars becomes an empty string.
                                _firstchars = _encoding.GetString(buffer, 0, i > 100 ? 100 : i);
                                firstblock = false;
                            }
							if(indicator != null)
							{
								indicator.CurrentProgressValue ++;
								if(laenge == 0)
								{
									indicator.OverwriteProgressStatus = GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gelesen.ToString());
								}
								else
								{
									indicator.OverwriteProgressStatus = GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen",gelesen.ToString(), laenge.ToString());
								}
							}
							if(status != null)
							{
								if(laenge == 0)
								{
									status.Status = GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gelesen.ToString());
								}
								else
								{
									status.Status = GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen",gelesen.ToString(), laenge.ToString());
								}
							}
						}
						while(i > 0);

						msg = GetResourceString("urlconnect_phase5","{0} Bytes eingelesen",gelesen.ToString());
						if(indicator != null)
						{
							indicator.OverwriteProgressStatus = msg;
						}
						if(status != null)
						{
							status.Status = msg;
						}
						Log.Debug(msg);
					}
					else
					{
						// Reached when the response has no stream: failure is only reported,
						// nothing is written and no exception is raised.
						msg = GetResourceString("urlconnect_error","Verbindungsaufbau fehlgeschlagen");
						if(indicator != null)
						{
							indicator.ProgressStatus = msg;
							indicator.CurrentProgressValue ++;
						}
						if(status != null)
						{
							status.Status = msg;
						}
						Log.Info(msg);
					}
				}
				finally
				{
					if(stream != null)
					{
						stream.Close();
					}
				}
			}
			else if(uri.Scheme == Uri.UriSchemeFtp)
			{
				// FTP
				_writable = true;
				FtpWebResponse response = null;
				Stream ftpStream = null;
				try
				{
					FtpWebRequest reqFtp = (FtpWebRequest)WebRequest.Create(uri);
					reqFtp.Method = WebRequestMethods.Ftp.DownloadFile;
					reqFtp.UseBinary = true;
                    reqFtp.UsePassive = true;
					reqFtp.KeepAlive = false;
					// SaveConnection switches the FTP session to SSL, the same way SetProxyAndUser
					// does for uploads, renames and deletes.
					reqFtp.EnableSsl = data.SaveConnection;
					if(data.User != null)
					{
						NetworkCredential credentials = new NetworkCredential();
						credentials.UserName = data.User;
						credentials.Password = data.Password;
						reqFtp.Credentials = credentials;
					}
					reqFtp.Proxy = GetProxyFromSettings();

					response = (FtpWebResponse)reqFtp.GetResponse();
					if (response == null)
					{
						if(status != null)
						{
							status.Status = "FtpWebResponse konnte nicht erzeugt werden";
						}
						return;
					}
					ftpStream = response.GetResponseStream();
					if (ftpStream == null)
					{
						if(status != null)
						{
							status.Status = "ftpStream konnte nicht erzeugt werden";
						}
						return;
					}
					long laenge = response.ContentLength;
					if(laenge <= 0)
					{
						laenge = 0;
					}
					if(indicator != null && laenge != 0)
					{
						indicator.ProgressStatus = GetResourceString("urlconnect_phase3","Lese {0} Bytes",laenge.ToString());
					}
					if(status != null && laenge != 0)
					{
						status.Status = GetResourceString("urlconnect_phase3","Lese {0} Bytes",laenge.ToString());
					}
                    if (laenge > 0)
                    {
                        _remotestate.Length = laenge;
                    }
                    // FTP supplies the server's modification time, so here the change check uses a
                    // real timestamp as well as the length.
                    _remotestate.LastSyncDate = response.LastModified;
                    if (_remotestate.HasChanged(_querystate))
                    {
                    }
                    else
                    {
                        _haschanged = false;
                        msg = GetResourceString("urlconnect_phase3a", "Entfernt hat sich nicht geändert");
                        if (indicator != null)
                        {
                            indicator.ProgressStatus = msg;
                        }
                        if (status != null)
                        {
                            status.Status = msg;
                        }
                        Log.Info(msg);
                        return;
                    }
					int gesamtgelesen = 0;
					byte[] buffer = new byte[2048];
					// Reads ahead: the first block is read before the loop, so an empty file
					// writes nothing. Each progress report follows the write of the block before
					// it.
					int i = ftpStream.Read(buffer, 0, 2048);
					while(i > 0)
					{
						destStream.Write(buffer, 0, i);
						gesamtgelesen+= i;
						i = ftpStream.Read(buffer, 0, 2048);
						if(indicator != null)
						{
							indicator.CurrentProgressValue ++;
							indicator.OverwriteProgressStatus = laenge == 0 ? 
								GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gesamtgelesen.ToString()) : 
								GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen", gesamtgelesen.ToString(), laenge.ToString());
						}
						if(status != null)
						{	
							status.Status = laenge == 0 ? 
								GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gesamtgelesen.ToString()) : 
								GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen", gesamtgelesen.ToString(), laenge.ToString());
						}
					}
					msg = GetResourceString("urlconnect_phase5","{0} Bytes eingelesen",gesamtgelesen.ToString());
					if(indicator != null)
					{
						indicator.OverwriteProgressStatus = msg;
					}
					if(status != null)
					{
						status.Status = msg;
					}
				}
				finally
				{
					// Closes the data stream before the response that owns it.
					if(ftpStream != null)
					{
						ftpStream.Close();
					}
					if(response != null)
					{
						response.Close();
					}
				}
			}
			else
			{
					throw new Exception("Protokoll "+uri.Scheme+" kann nicht gelesen werden.");
			}
		}

		/// <summary>
		/// Plain upload: no temporary file and no form parameters.
		/// </summary>
		public void WriteUrl(ConnectionData data, string filename)
		{
			WriteUrl(data, filename, false);
		}

		public void WriteUrl(ConnectionData data, string filename, bool securetransfer)
		{
			WriteUrl(data, filename, securetransfer, null);

		}

        /// <summary>
        /// FTP uploads go either straight to the target or through the temp/rename sequence when
        /// securetransfer is set. HTTP(S) uploads require parameters and throw without them; other
        /// schemes throw. The "initialising" phase message is only reported for secure transfers.
        /// </summary>
        public void WriteUrl(ConnectionData data, string filename, bool securetransfer, NameValueCollection parameter)
		{
			IProgressIndicator indicator = ProgressIndicator;
			IStatus status = Status;
			if (securetransfer)
			{
				string msg = GetResourceString("urlconnect_phase1","Intialisiere Verbindung zu {0}",data.Uri);
				if(indicator != null)
				{
					indicator.IsFinished = false;
					indicator.ProgressStatus = msg;
					indicator.CurrentProgressValue ++;
				}
				if(status != null)
				{	
					status.Status = msg;
				}
			}

			Uri uri = new Uri(data.Uri);
			if(uri.Scheme == Uri.UriSchemeFtp)
			{
				// FTP
				Uri tempuri = new Uri(data.Uri+".temp");
				Uri oldfileuri = new Uri(data.Uri+".bak");
				// FileInfo.Length throws when the local file is missing. The length is sent as the
				// FTP ContentLength.
				FileInfo fi = new FileInfo(filename);
				long length = fi.Length;
				Stream fs = null;
				try
				{
					fs = fi.OpenRead();
					WriteStreamToFtp(data,indicator, status, securetransfer ? tempuri : uri, length, fs);
				}
				finally
				{
					if(fs != null)
					{
						fs.Close();
					}
				}
				// The sequence is: delete the old ".bak", rename an existing target to ".bak",
				// then rename ".temp" to the target. Failures in the first two steps are only
				// reported, while a failure in the last step throws with the step text.
				if(securetransfer)
				{
					// The result is ignored; a missing ".bak" simply fails the delete and is only
					// reported.
					LoescheFtpUri(data, status, oldfileuri);

					try
					{
						// check if target file exists
						if(status != null)
						{	
							status.Status = "Vorhandene Termindatei umbenennen nach '"+oldfileuri.LocalPath+"'";
						}
						if(TestUrlExists(data, status, uri))
						{
							FtpWebRequest reqFTP1;
							reqFTP1 = (FtpWebRequest)FtpWebRequest.Create(uri);
							SetProxyAndUser(data, reqFTP1);
							reqFTP1.Method = WebRequestMethods.Ftp.Rename;
							// RenameTo takes only a file name, so the renamed file stays in the
							// directory of the source URI.
							reqFTP1.RenameTo = Path.GetFileName(oldfileuri.LocalPath);
							WebResponse response = reqFTP1.GetResponse();
							if (response != null)
							{
								if(status != null)
								{	
									status.Status = response.ToString();
								}
								response.Close();
							}
							else
							{
								if(status != null)
								{
									status.Status = "Kein Response vom Server ..."+uri;
								}
							}
						}
					}
					catch(WebException wex)
					{
						if(status != null)
						{
							status.Status = "Fehler beim umbenennen..."+wex.Message;
						}
					}
					catch(Exception ex)
					{
						if(status != null)
						{
							status.Status = "Fehler beim umbenennen..."+ex.Message;
						}
					}

					string step="";
					try
					{
						step = "Hochgeladene Datei umbenennen nach '"+uri.LocalPath+"'";
						if(status != null)
						{	
							status.Status = step;
						}
						FtpWebRequest reqFTP1;
						reqFTP1 = (FtpWebRequest)FtpWebRequest.Create(tempuri);
						reqFTP1.Method = WebRequestMethods.Ftp.Rename;
						SetProxyAndUser(data, reqFTP1);
						reqFTP1.RenameTo = Path.GetFileName(uri.LocalPath);
						WebResponse response = reqFTP1.GetResponse();
						if (response != null)
						{
							if(status != null)
							{	
								status.Status = response.ToString();
							}
							response.Close();
						}
					}
					catch(Exception ex)
					{
						if(status != null)
						{
							status.Status = "Es ist ein Fehler aufgetreten..."+ex.Message;
						}
						// Wraps the original exception so the caller sees which step failed along
						// with its cause.
						throw new Exception("Fehler beim ausführen aufgetreten: "+step, ex);

					}
				}
	
			}
			else if(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
			{
			    // The multipart body is built in memory in this order: one part per parameter, a
			    // separator, the file part named "xmldata", then the closing boundary.
			    if (parameter != null)
				{
    				// The boundary is the current tick count in hex, so it changes on every call.
    				string mimeBoundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
                    byte[] postBytes = Encoding.ASCII.GetBytes("\r\n--" + mimeBoundary + "\r\n");
                    string formdataTemplate = "\r\n--" + mimeBoundary + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
               
    			    HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
					if (request == null)
					{
						if(status != null)
						{	
							status.Status = "WebRequest konnte nicht erzeugt werden";
						}
						return;
					}
					Stream streamu = null;
					try
					{

						if(data.User != null)
						{
							NetworkCredential credential = new NetworkCredential();
							credential.UserName = data.User;
							credential.Password = data.Password;
							request.Credentials = credential;
						}
						if(data.CookieContainer != null)
						{
							request.CookieContainer = data.CookieContainer;
						}
						string msg = GetResourceString("urlconnect_phase2","Verbindungsaufbau zu {0}",data.Uri);
						if(indicator != null)
						{
							indicator.ProgressStatus = msg;
							indicator.CurrentProgressValue ++;
						}
						if(status != null)
						{
							status.Status = msg;
						}
						Log.Info(msg);
						request.Proxy = GetProxyFromSettings();
						MemoryStream stream = new MemoryStream();
                        request.Method = "POST";
                        request.ContentType = "multipart/form-data; boundary=" + mimeBoundary;
                        request.KeepAlive = true;
                        for (int j = 0; j < parameter.Count; j++)
                        {
                            string key = parameter.GetKey(j);
                            string val = parameter[j];
                            string d = string.Format(formdataTemplate, key, val);
                            byte[] fdata = _encoding.GetBytes(d);
                            stream.Write(fdata, 0, fdata.Length);
                        }
                        stream.Write(postBytes, 0, postBytes.Length);
                        // The filename attribute carries the local path exactly as passed in.
                        string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n", "xmldata", filename);
                        byte[] headerbytes = _encoding.GetBytes(header);
                        stream.Write(headerbytes, 0, headerbytes.Length);
                        FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                        byte[] buffer = new byte[10000];
                        int bytesRead = 0;
                        while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            stream.Write(buffer, 0, bytesRead);
                        }
                        byte[] endBytes = Encoding.ASCII.GetBytes("\r\n--" + mimeBoundary + "--\r\n");
                        stream.Write(endBytes, 0, endBytes.Length);
                        fileStream.Close();
                        // The request stream is opened only after the whole body is assembled; the
                        // body is copied to an array and written in one call.
                        Stream requeststream = request.GetRequestStream();
                        stream.Position = 0L;
                        byte[] tempBuffer = new byte[stream.Length];
                        stream.Read(tempBuffer, 0, tempBuffer.Length);
                        stream.Close();
                        requeststream.Write(tempBuffer, 0, tempBuffer.Length);
                        requeststream.Close();

                        WebResponse response = request.GetResponse();
						streamu = response.GetResponseStream();
						if(streamu != null)
						{
							long laenge = response.ContentLength;
							if(laenge <= 0)
							{
								laenge = 0;
							}
							msg = GetResourceString("urlconnect_phase3","Lese {0} Bytes vom Ziel",laenge.ToString());
							if(indicator != null && laenge != 0)
							{
								indicator.ProgressStatus = msg;
							}
							if(status != null && laenge != 0)
							{
								status.Status = msg;
							}
							if (laenge > 0)
							{
								_remotestate.Length = laenge;
							}
							// The same change check as in ReadUrl. A match returns early with
							// HasChanged false.
							_remotestate.LastSyncDate = DateTime.MinValue; // http does not give a timestamp...
							if (_remotestate.HasChanged(_querystate))
							{
							}
							else
							{
								_haschanged = false;
								msg = GetResourceString("urlconnect_phase3a", "Entfernt hat sich nicht geändert");
								if (indicator != null)
								{
									indicator.ProgressStatus = msg;
								}
								if (status != null)
								{
									status.Status = msg;
								}
								Log.Info(msg);
								return;
							}
							int i;
							int gelesen = 0;
							bool firstblock = true;
							// Reads the server's reply into the shared buffer only to count bytes
							// and sample its first characters; the reply content is not stored
							// anywhere else.
							do
							{
								i = streamu.Read(buffer, 0, buffer.Length);
								gelesen += i;
                                if (firstblock)
                                {
                                    _firstchars = _encoding.GetString(buffer, 0, i > 100 ? 100 : i);
                                    firstblock = false;
                                }
								if(indicator != null)
								{
									indicator.CurrentProgressValue ++;
									if(laenge == 0)
									{
										indicator.OverwriteProgressStatus = GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gelesen.ToString());
									}
									else
									{
										indicator.OverwriteProgressStatus = GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen",gelesen.ToString(), laenge.ToString());
									}
								}
								if(status != null)
								{
									if(laenge == 0)
									{
										status.Status = GetResourceString("urlconnect_phase4b","{0} Bytes eingelesen",gelesen.ToString());
									}
									else
									{
										status.Status = GetResourceString("urlconnect_phase4","{0} von {1} Bytes eingelesen",gelesen.ToString(), laenge.ToString());
									}
								}
							}
							while(i > 0);

							msg = GetResourceString("urlconnect_phase5","{0} Bytes eingelesen",gelesen.ToString());
							if(indicator != null)
							{
								indicator.OverwriteProgressStatus = msg;
							}
							if(status != null)
							{
								status.Status = msg;
							}
							Log.Debug(msg);
						}
						else
						{
							// Reached when the response has no stream: failure is only reported.
							msg = GetResourceString("urlconnect_error","Verbindungsaufbau fehlgeschlagen");
							if(indicator != null)
							{
								indicator.ProgressStatus = msg;
								indicator.CurrentProgressValue ++;
							}
							if(status != null)
							{
								status.Status = msg;
							}
							Log.Info(msg);
						}
					}
					finally
					{
						if(streamu != null)
						{
							streamu.Close();
						}
					}
				}
				else
				{
					// HTTP(S) uploads need form parameters; without them the method throws before
					// any request is made.
					throw new Exception("Protokoll "+uri.Scheme+" kann nicht geschrieben werden.");
				}
			}
			else
			{
				throw new Exception("Protokoll "+uri.Scheme+" kann nicht geschrieben werden.");
			}
		}

		/// <summary>
		/// Deletes one FTP file. It returns true only when the server answered, and false when the
		/// response is null or any exception occurs, for example when the file does not exist.
		/// Errors are reported, never thrown.
		/// </summary>
		private bool LoescheFtpUri(ConnectionData data, IStatus status, Uri uri)
		{
			string step="";
			IProgressIndicator indicator = ProgressIndicator;
			try
			{
				step = "'"+uri.LocalPath+"' löschen";
				if(status != null)
				{	
					status.Status = step;
				}
				if(indicator != null)
				{
					indicator.ProgressStatus = step;
				}
				FtpWebRequest reqFTP3;
				reqFTP3 = (FtpWebRequest)FtpWebRequest.Create(uri);
				reqFTP3.Method = WebRequestMethods.Ftp.DeleteFile;
				SetProxyAndUser(data, reqFTP3);

				WebResponse response = reqFTP3.GetResponse();
				
				if (response != null)
				{
					if(status != null)
					{	
						status.Status = response.ToString();
					}
					response.Close();
					return true;
				}
			}
			catch(Exception ex)
			{
				step = "Fehler bei "+step+" / "+ex.Message;
				if(status != null)
				{	
					status.Status = step;
				}
				if(indicator != null)
				{
					indicator.ProgressStatus = step;
				}
			}
			return false;

		}

		/// <summary>
		/// Uploads fs to uri in 2048-byte blocks. The indicator is passed explicitly so LockRemote
		/// can pass null and stay silent. The request stream is closed in finally; fs is left for
		/// the caller to close.
		/// </summary>
		private void WriteStreamToFtp(ConnectionData data, IProgressIndicator indicator, IStatus status, Uri uri, long laengegesamt, Stream fs)
		{
			FtpWebRequest reqFtp;
			Stream ftpStr = null;
			try
			{
				reqFtp = (FtpWebRequest) FtpWebRequest.Create (uri);
				reqFtp.ContentLength = laengegesamt;
				reqFtp.Method = WebRequestMethods.Ftp.UploadFile;
				SetProxyAndUser(data, reqFtp);
				// The clamp runs after ContentLength is assigned, so it only affects which
				// progress text is shown.
				if(laengegesamt <= 0)
				{
					laengegesamt = 0;
				}
				if(indicator != null && laengegesamt != 0)
				{
					indicator.ProgressStatus = GetResourceString("urlconnect_phasew3","Schreibe {0} Bytes",laengegesamt.ToString());
				}
				int gesamtgeschrieben = 0;
				byte[] buffer = new byte[2048];
				ftpStr = reqFtp.GetRequestStream();
				int i = fs.Read(buffer, 0, 2048);
				while(i != 0)
				{
					ftpStr.Write(buffer, 0, i);
					gesamtgeschrieben+= i;
					i = fs.Read(buffer, 0, 2048);
					if(indicator != null)
					{
						indicator.CurrentProgressValue ++;
						indicator.OverwriteProgressStatus = laengegesamt == 0 ? 
							GetResourceString("urlconnect_phasew4b","{0} Bytes geschrieben",gesamtgeschrieben.ToString()) : 
							GetResourceString("urlconnect_phasew4","{0} von {1} Bytes geschrieben", gesamtgeschrieben.ToString(), laengegesamt.ToString());
					}
					if(status != null)
					{	
						status.Status = laengegesamt == 0 ? 
							GetResourceString("urlconnect_phasew4b","{0} Bytes geschrieben",gesamtgeschrieben.ToString()) : 
							GetResourceString("urlconnect_phasew4","{0} von {1} Bytes geschrieben", gesamtgeschrieben.ToString(), laengegesamt.ToString());
					}
				}
				string msg = GetResourceString("urlconnect_phasew5","{0} Bytes geschrieben",gesamtgeschrieben.ToString());
				if(indicator != null)
				{
					indicator.OverwriteProgressStatus = msg;
				}
				if(status != null)
				{
					status.Status = msg;
				}
			}
			finally
			{
				if(ftpStr != null)
				{
					ftpStr.Close();
				}
			}
		}

		/// <summary>
		/// Probes for a file by asking the server for its timestamp. A WebException, as for a
		/// missing file, yields false; other exceptions propagate. The response is always closed.
		/// </summary>
		private static bool TestUrlExists(ConnectionData data, IStatus status, Uri uri)
		{
			FtpWebRequest reqFTP1 = (FtpWebRequest)FtpWebRequest.Create(uri);
			SetProxyAndUser(data, reqFTP1);
			reqFTP1.Method = WebRequestMethods.Ftp.GetDateTimestamp;
			WebResponse response = null;
			try
			{
				response = reqFTP1.GetResponse();
				if (response != null)
				{
					if(status != null)
					{	
						status.Status = response.ToString();
					}
					return true;
				}
				return false;
			}
			catch(WebException )
			{
					return false;
			}
			finally
			{
				if(response != null)
				{
					response.Close();
				}
			}
		}

		/// <summary>
		/// Shared setup for upload, rename, delete and timestamp requests: credentials only when a
		/// user is set, binary mode, no keep-alive, SSL per SaveConnection, and the settings proxy.
		/// </summary>
		private static void SetProxyAndUser(ConnectionData data, FtpWebRequest reqFtp) 
		{
			if(data.User != null)
			{
				NetworkCredential credentials = new NetworkCredential();
				credentials.UserName = data.User;
				credentials.Password = data.Password;
				reqFtp.Credentials = credentials;
			}
			reqFtp.UseBinary = true;
			reqFtp.KeepAlive = false;
			reqFtp.EnableSsl = data.SaveConnection;

			reqFtp.Proxy = GetProxyFromSettings();
		}

	    /// <summary>
	    /// Only FTP targets are locked; other schemes return true at once. While a ".lck" file
	    /// exists it waits 5 seconds and checks again. After six waits (about 30 seconds) it gives
	    /// up and returns false. Otherwise it writes a new lock file and returns true.
	    /// </summary>
	    public bool LockRemote( ConnectionData data)
	    {
	        Uri luri = new Uri(data.Uri + ".lck");
            if (IsWritable(luri))
            {
                var indicator = ProgressIndicator;
                var status = Status;
                int zaehler = 6; // 6 * 5 sec => max 30 sec warten
                while (TestUrlExists(data, status, luri))
                {
                    // remote file is locked
                    if (status != null)
                    {
                        status.Status = "Datei " + new Uri(data.Uri).LocalPath + " auf dem FTP-Server ist in Bearbeitung. Warte 5 Sekunden.";
                    }
                    if (indicator != null)
                    {
                        indicator.ProgressStatus = "Datei " + new Uri(data.Uri).LocalPath + " auf dem FTP-Server ist in Bearbeitung. Warte 5 Sekunden.";
                    }
                    System.Threading.Thread.Sleep(5000);
                    # region zaehler update and check
                    zaehler--;
                    // The counter reaches 0 after the sixth sleep, so the check runs at most six
                    // times before the lock attempt is abandoned.
                    if (zaehler == 0)
                    {
                        // give up ...
                        if (indicator != null)
                        {
                            indicator.ProgressStatus = "Datei " + new Uri(data.Uri).LocalPath + " auf dem FTP-Server ist in Bearbeitung. Synchronisierung wird zurückgestellt";

                        }
                        return false;
                    }

                    #endregion zaehler update and check
                }
                #region seize activity for remote

                // write a lock file
                MemoryStream fs = null;
                try
                {
                    // The lock content is the current time as FILETIME digits. Because the digits
                    // are ASCII, msg.Length equals the byte count sent as ContentLength.
                    string msg = DateTime.Now.ToFileTime().ToString();

                    fs = new MemoryStream(ASCIIEncoding.ASCII.GetBytes(msg));
                    WriteStreamToFtp(data, null, status, luri, msg.Length, fs);
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }

                #endregion seize activity for remote
            }
            return true;
        }

        /// <summary>
        /// Removes the FTP lock file and returns whether the delete got a response. Non-FTP targets
        /// were never locked and return true.
        /// </summary>
        public bool UnlockRemote( ConnectionData data)
        {
            Uri luri = new Uri(data.Uri + ".lck");
            if (IsWritable(luri))
            {
                return LoescheFtpUri(data, Status, luri);
            }
            return true;
        }

		/// <summary>
		/// Returns null until an HTTP response has been read by this instance.
		/// </summary>
		public string GetFirstChars()
        {
            return _firstchars;
        }
			
		
	}

}
