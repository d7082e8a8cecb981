/*
 * Reads and writes a photo album web feed over HTTP: it lists albums and their media, counts
 * entries, reads the signed-in user's account and quota, creates albums, and uploads images or
 * videos as multipart/related posts. Every request carries the authorization header from the
 * GoogleAuth base plus "GData-Version: 2". A 401 or 403 reply triggers one RefreshAuth and one
 * retry; after that the server's error body is raised as OnlineServiceForbiddenException. Replies
 * are parsed with XmlDocument by tag name, and GetMediaUrl is shared by listing and both upload
 * paths to pick full-size and thumbnail URLs. The remaining types are plain result holders and
 * account classes that raise PropertyChanged so bound auth-status flags refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Mime;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace ShareAPI
{
	/// <summary>
	/// Token handling comes from GoogleAuth, which the constructor seeds with the dialog URL, token
	/// URL and client credentials. RequestTimeOut, set here but declared in the base, governs
	/// ordinary calls, while UploadTimeOut governs only UploadMedia.
	/// </summary>
	public class PicasawebService : GoogleAuth
	{
		/// <summary>
		/// Cache for the UserAccount getter; once filled it is kept for the life of this instance
		/// and never re-read here.
		/// </summary>
		private UserAccount userAccount;

		public PicasawebService() : base(PicasawebService.PICASA_OAUTH2_DIALOG_URL, PicasawebService.PICASA_OAUTH2_URL, PicasawebService.CLIENT_ID, PicasawebService.CLIENT_SECRET)
		{
			this.RequestTimeOut = 20000;
			this.UploadTimeOut = 100000;
		}

		public int UploadTimeOut { get; set; }

		/// <summary>
		/// Returns the response body as text, or null when the read is aborted or no response
		/// object comes back. It makes at most two attempts: the second happens only after a
		/// 401/403 and a successful RefreshAuth.
		/// </summary>
		private string DoHttpGetCall(string url, IAbort iabort)
		{
			// ServicePointManager.ServerCertificateValidationCallback is process-wide, so once an
			// https URL passes through here the callback stays in force for every later request in
			// the process.
			if (url.StartsWith("https://"))
			{
				ServicePointManager.ServerCertificateValidationCallback = this.CheckValidationResult;
			}

			bool success = false;
			bool retry = false;
			HttpWebResponse response = null;

			// Trace: the first GET returns 403 and RefreshAuth succeeds, so retry becomes true and
			// the loop runs again. If the second GET also returns 403, the retry flag skips the
			// refresh and the error body is thrown.
			do
			{
				HttpWebRequestEx httpRequest = HttpWebRequestEx.Create(new Uri(url));
				httpRequest.Method = "GET";
				httpRequest.Timeout = this.RequestTimeOut;
				// The header is rebuilt on each pass, so the repeated request is built after
				// RefreshAuth has run.
				this.AddAuthorizationHeader(httpRequest.Headers);
				httpRequest.Headers.Add("GData-Version", "2");
				try
				{
					response = (HttpWebResponse)httpRequest.GetResponse(iabort);
					success = true;
				}
				catch (WebException e)
				{
					// Failures with no HTTP response, such as timeouts, and status codes other
					// than 401/403 rethrow the original WebException unchanged.
					if (e.Response is HttpWebResponse httpResponse)
					{
						if (httpResponse.StatusCode == HttpStatusCode.Forbidden || httpResponse.StatusCode == HttpStatusCode.Unauthorized)
						{
							if (!retry && this.RefreshAuth())
							{
								retry = true;
								continue;
							}

							// The server's error body becomes the exception message, so callers
							// such as CheckTokenValid can tell an auth refusal from other
							// failures.
							using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
							{
								string responseResult = reader.ReadToEnd();
								throw new OnlineServiceForbiddenException(responseResult, e);
							}
						}
					}

					throw;
				}
			} while (!success);

			if (response != null)
			{
				StringBuilder result = new StringBuilder();
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					// Reads 1024 characters at a time and checks iabort between chunks. An abort
					// during the read returns null, never partial text.
					char[] read = new char[1024];
					do
					{
						int count = reader.Read(read, 0, read.Length);
						if (count <= 0)
						{
							return result.ToString();
						}

						result.Append(read, 0, count);
					}
					while (iabort == null || !iabort.IsAbort());

					return null;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds the feed path relative to PICASA_SERVER. Example: ("default", "5", true, F) gives
		/// "user/default/albumid/5?imgmax=d&amp;fields=F", while ("default", null, false, null)
		/// gives just "user/default". fields is inserted as-is, so it must already be URL-encoded,
		/// as ALBUM_FIELDS and PHOTO_FIELDS are; albumId is not encoded.
		/// </summary>
		private static string generateQueryString(string userId, string albumId, bool imgmax, string fields)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("user/" + userId);
			if (albumId != null)
			{
				sb.Append("/albumid/" + albumId);
			}

			string query = null;
			if (imgmax)
			{
				query = "?imgmax=d";
			}

			if (fields != null)
			{
				if (query == null)
				{
					query = "?fields=" + fields;
				}
				else
				{
					query = query + "&fields=" + fields;
				}
			}

			if (query != null)
			{
				sb.Append(query);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns null if the GET was aborted. Each entry must contain gphoto:id, title and
		/// media:thumbnail; a missing one makes the [0] lookup yield null and throws
		/// NullReferenceException.
		/// </summary>
		public IList<ExternalAlbum> GetAlbumList(IAbort iabort)
		{
			string queryString = generateQueryString("default", null, false, ALBUM_FIELDS);
			string responseResult = this.DoHttpGetCall(PicasawebService.PICASA_SERVER + queryString, iabort);
			if (responseResult == null)
			{
				return null;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(responseResult);
			XmlElement root = xmlDoc.DocumentElement;
			// GetElementsByTagName matches qualified names literally, so "gphoto:id" and similar
			// lookups depend on the prefixes the server uses in its reply.
			XmlNodeList entryList = root.GetElementsByTagName("entry");
			IList<ExternalAlbum> albums = new List<ExternalAlbum>();
			foreach (XmlElement entry in entryList)
			{
				ExternalAlbum album = new ExternalAlbum();
				album.ServiceType = ServiceType.Picasa;
				album.Id = entry.GetElementsByTagName("gphoto:id")[0].InnerText;
				album.Name = entry.GetElementsByTagName("title")[0].InnerText;
				XmlElement elementCover = entry.GetElementsByTagName("media:thumbnail")[0] as XmlElement;
				album.CoverThumbUrl = elementCover.GetAttribute("url");
				albums.Add(album);
			}

			return albums;
		}

		/// <summary>
		/// Looks inside the entry's first media:group. The first media:content whose type starts
		/// with "video" supplies the full-size URL and marks the entry as video; otherwise the
		/// first media:content is used. Example: contents typed image/jpeg then video/mpeg give
		/// isVideo true and the second URL. The thumbnail is always the last media:thumbnail in the
		/// group.
		/// </summary>
		private static void GetMediaUrl(XmlElement entry, ref bool isVideo, ref string highrezUrl, ref string thumburl)
		{
			XmlNodeList imageNodeList = entry.GetElementsByTagName("media:group");
			XmlElement element = imageNodeList[0] as XmlElement;
			XmlNodeList subNodeList = element.GetElementsByTagName("media:content");

			bool v = false;
			foreach (XmlNode subNode in subNodeList)
			{
				if (subNode is XmlElement subElement)
				{
					string type = subElement.GetAttribute("type");
					// GetAttribute returns an empty string for a missing attribute, so content
					// without a type counts as not video.
					if (type != null && type.StartsWith("video"))
					{
						v = true;
						highrezUrl = subElement.GetAttribute("url");
						break;
					}
				}
			}

			isVideo = v;

			if (!isVideo)
			{
				highrezUrl = (subNodeList[0] as XmlElement).GetAttribute("url");
			}

			XmlNodeList thumbnailNodeList = element.GetElementsByTagName("media:thumbnail");
			// Which thumbnail size comes last depends on the order the server lists them in.
			thumburl = (thumbnailNodeList[thumbnailNodeList.Count - 1] as XmlElement).GetAttribute("url");
		}

		/// <summary>
		/// Counts the entries in a single feed reply for the album, using the same query as
		/// GetAbumPhotoList. Returns 0 both for an empty album and for an aborted request.
		/// </summary>
		public int GetAlbumPhotoCount(string AlbumId, IAbort iabort)
		{
			string query = generateQueryString("default", AlbumId, true, PHOTO_FIELDS);
			string responseResult;
			responseResult = this.DoHttpGetCall(PicasawebService.PICASA_SERVER + query, iabort);
			if (responseResult == null)
			{
				return 0;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(responseResult);
			XmlElement root = xmlDoc.DocumentElement;
			XmlNodeList entryList = root.GetElementsByTagName("entry");
			return entryList.Count;
		}

		/// <summary>
		/// Same album query as GetAlbumList but only counts entries; an aborted request yields 0.
		/// </summary>
		public int GetAlbumCount(IAbort iabort)
		{
			string query = generateQueryString("default", null, false, ALBUM_FIELDS);
			string responseResult = this.DoHttpGetCall(PicasawebService.PICASA_SERVER + query, iabort);
			if (responseResult == null)
			{
				return 0;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(responseResult);
			XmlElement root = xmlDoc.DocumentElement;
			XmlNodeList entryList = root.GetElementsByTagName("entry");
			return entryList.Count;
		}

		/// <summary>
		/// Returns null if aborted. Each entry becomes an ExternalVideo or ExternalPhoto depending
		/// on GetMediaUrl, and OnlineOrder records its 0-based position in feed order.
		/// </summary>
		public IList<ExternalMedia> GetAbumPhotoList(string AlbumId, IAbort iabort)
		{
			string query = generateQueryString("default", AlbumId, true, PHOTO_FIELDS);
			string responseResult;
			responseResult = this.DoHttpGetCall(PicasawebService.PICASA_SERVER + query, iabort);
			if (responseResult == null)
			{
				return null;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(responseResult);
			XmlElement root = xmlDoc.DocumentElement;
			XmlNodeList entryList = root.GetElementsByTagName("entry");
			int order = 0;
			IList<ExternalMedia> photoLists = new List<ExternalMedia>();
			foreach (XmlElement entry in entryList)
			{
				bool isVideo = false;
				string highrezUrl = string.Empty;
				string thumbUrl = string.Empty;
				GetMediaUrl(entry, ref isVideo, ref highrezUrl, ref thumbUrl);
				ExternalMedia info = null;
				if (isVideo)
				{
					info = new ExternalVideo();
				}
				else
				{
					info = new ExternalPhoto();
				}

				info.ServiceType = ServiceType.Picasa;
				info.Id = (entry.GetElementsByTagName("gphoto:id")[0] as XmlElement).InnerText;
				info.HighRezMediaUrl = highrezUrl;
				info.ThumbnailMediaUrl = thumbUrl;
				info.OnlineOrder = order++;
				photoLists.Add(info);
			}

			return photoLists;
		}

		/// <summary>
		/// The first access makes a blocking network call with no abort and may throw. Later
		/// accesses return the cached object.
		/// </summary>
		public UserAccount UserAccount
		{
			get
			{
				if (this.userAccount == null)
				{
					string responseResult = this.DoHttpGetCall(PicasawebService.PICASA_USER_URL, null);
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(responseResult);

					this.userAccount = new UserAccount();
					XmlElement entry = xmlDoc.DocumentElement;
					this.userAccount.UserId = entry.GetElementsByTagName("gphoto:user")[0].InnerText;
					this.userAccount.Name = entry.GetElementsByTagName("gphoto:nickname")[0].InnerText;
				}

				return this.userAccount;
			}
		}

		/// <summary>
		/// Returns true when the GET succeeds, including after one token refresh, and false only
		/// for OnlineServiceForbiddenException. Other WebExceptions propagate to the caller.
		/// </summary>
		public bool CheckTokenValid()
		{
			try
			{
				this.DoHttpGetCall(PicasawebService.PICASA_USER_URL, null);
				return true;
			}
			catch (OnlineServiceForbiddenException)
			{
				return false;
			}
		}

		/// <summary>
		/// Fixed limit returned to callers; nothing in this class enforces it.
		/// </summary>
		static public int MaxPhotosInAlbum
		{
			get
			{
				return 1000;
			}
		}

		static public int MaxAlbumNumber
		{
			get
			{
				return 10000;
			}
		}

		/// <summary>
		/// Remaining bytes are quotalimit minus quotacurrent, for example 1073741824 - 1000000 =
		/// 1072741824. long.Parse throws if either value is missing or not numeric.
		/// </summary>
		public long GetRemainingAmountOfQuota()
		{
			string url = PicasawebService.PICASA_SERVER + "user/default";
			string responseResult = this.DoHttpGetCall(url, null);
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(responseResult);

			XmlElement entry = xmlDoc.DocumentElement;
			string strQuotalimit = entry.GetElementsByTagName("gphoto:quotalimit")[0].InnerText;
			string strQuotaCurrent = entry.GetElementsByTagName("gphoto:quotacurrent")[0].InnerText;
			long quotalimit = long.Parse(strQuotalimit);
			long quotaCurrent = long.Parse(strQuotaCurrent);
			return quotalimit - quotaCurrent;
		}

		/// <summary>
		/// Posts an Atom album entry and returns the new album's gphoto:id, or null when the
		/// request stream comes back null. The body is rebuilt on every attempt because a request
		/// stream is written once per request.
		/// </summary>
		public string CreateNewAlbum(string Title, PicasaAlbumVisibility AlbumVis, IAbort iabort)
		{
			bool success = false;
			bool retry = false;
			HttpWebResponse response = null;
			do
			{
				HttpWebRequestEx httpRequest = HttpWebRequestEx.Create(new Uri(PicasawebService.PICASA_SERVER + "user/default"));
				httpRequest.Method = "POST";
				httpRequest.Timeout = this.RequestTimeOut;
				this.AddAuthorizationHeader(httpRequest.Headers);
				httpRequest.Headers.Add("GData-Version", "2");
				httpRequest.ContentType = "application/atom+xml";
				StringBuilder sb = new StringBuilder();
				sb.Append("<entry xmlns='http://www.w3.org/2005/Atom' xmlns:media='http://search.yahoo.com/mrss/' xmlns:gphoto='http://schemas.google.com/photos/2007'>");
				// HtmlEncode escapes characters such as & and < in the title so the XML stays well
				// formed.
				sb.Append("<title type='text'>" + HttpUtility.HtmlEncode(Title) + "</title>");
				// The enum name is lowercased, so PicasaAlbumVisibility.Public is sent as
				// "public".
				sb.Append("<gphoto:access>" + AlbumVis.ToString().ToLower() + "</gphoto:access>");
				sb.Append("<category scheme='http://schemas.google.com/g/2005#kind' term='http://schemas.google.com/photos/2007#album'></category>");
				sb.Append("</entry>");
				byte[] dataArray = Encoding.UTF8.GetBytes(sb.ToString());
				using (Stream dataStream = httpRequest.GetRequestStream(iabort))
				{
					if (dataStream == null)
					{
						return null;
					}

					dataStream.Write(dataArray, 0, dataArray.Length);
				}

				try
				{
					// The response wait takes no abort token, so once the body is sent the call
					// cannot be cancelled.
					response = (HttpWebResponse)httpRequest.GetResponse(null);
					success = true;
				}
				catch (WebException e)
				{
					if (e.Response is HttpWebResponse httpResponse)
					{
						if (httpResponse.StatusCode == HttpStatusCode.Forbidden || httpResponse.StatusCode == HttpStatusCode.Unauthorized)
						{
							if (!retry && this.RefreshAuth())
							{
								retry = true;
								continue;
							}

							using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
							{
								string responseResult = reader.ReadToEnd();
								throw new OnlineServiceForbiddenException(responseResult, e);
							}
						}
					}

					throw;
				}
			} while (!success);

			// Reads the whole reply with no abort check, then takes the new album's id from its
			// root entry.
			StringBuilder result = new StringBuilder();
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				char[] read = new char[1024];
				do
				{
					int count = reader.Read(read, 0, read.Length);
					if (count <= 0)
					{
						break;
					}

					result.Append(read, 0, count);
				}
				while (true);
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(result.ToString());

			XmlElement entry = xmlDoc.DocumentElement;
			return entry.GetElementsByTagName("gphoto:id")[0].InnerText;
		}

		/// <summary>
		/// Lays out a multipart/related body. With boundary "b" it is: a preamble line, "--b", the
		/// Atom part with title and summary, "--b", a part headed with mimeType followed by the raw
		/// bytes, then "\r\n--b--\r\n". The boundary must not occur inside data.
		/// </summary>
		private byte[] CreatePostData(byte[] data, string mimeType, string Title, string Desc, string boundary)
		{

			StringBuilder sb = new StringBuilder();
			sb.Append("Media multipart posting\r\n");

			sb.Append("--" + boundary + "\r\n");
			sb.Append("Content-Type: application/atom+xml\r\n");
			sb.Append("\r\n");
			sb.Append("<entry xmlns='http://www.w3.org/2005/Atom'>");
			sb.Append("<title>" + HttpUtility.HtmlEncode(Title) + "</title>");
			sb.Append("<summary>" + HttpUtility.HtmlEncode(Desc) + "</summary>");
			sb.Append("<category scheme=\"http://schemas.google.com/g/2005#kind\" term=\"http://schemas.google.com/photos/2007#photo\"/>");
			sb.Append("</entry>");
			sb.Append("\r\n");

			sb.Append("--" + boundary + "\r\n");
			sb.AppendFormat("Content-Type: {0}\r\n", mimeType);
			sb.Append("\r\n");

			byte[] prologue = Encoding.UTF8.GetBytes(sb.ToString());
			byte[] epilogue = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

			// The capacity is set to the exact total, so the buffer never grows and GetBuffer
			// returns an array exactly as long as the written body.
			using (MemoryStream ms = new MemoryStream(prologue.Length + data.Length + epilogue.Length))
			{
				ms.Write(prologue, 0, prologue.Length);
				ms.Write(data, 0, data.Length);
				ms.Write(epilogue, 0, epilogue.Length);
				return ms.GetBuffer();
			}
		}

		/// <summary>
		/// Completion handler for UploadAsync; UserState carries the caller's UploadDone. The
		/// upload counts as successful only if there was no transport error and the reply parses as
		/// XML with a media group that GetMediaUrl can read. The parsed URLs are discarded, and any
		/// parsing exception becomes a failure.
		/// </summary>
		static private void OnRequestCompleted(object sender, RequestCompletedEventArgs e)
		{
			Exception error = e.Error;
			UploadDone callback = (UploadDone)e.UserState;

			if (error == null)
			{
				try
				{
					string strResult = null;
					using (StreamReader receiveStream = new StreamReader(e.Response))
					{
						strResult = receiveStream.ReadToEnd();
					}

					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(strResult);

					XmlElement root = xmlDoc.DocumentElement;

					XmlElement entry = root;
					{
						bool isVideo = false;
						string url = string.Empty;
						string thumburl = string.Empty;
						GetMediaUrl(entry, ref isVideo, ref url, ref thumburl);
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}
			}

			if (callback != null)
			{
				callback(error == null);
			}
		}

		/// <summary>
		/// Loads the whole file into memory. The length is cast to int, so a file longer than
		/// int.MaxValue does not fit.
		/// </summary>
		private byte[] ReadFile(FileInfo fileInfo)
		{
			byte[] b = new byte[] { };
			using (FileStream fs = fileInfo.OpenRead())
			using (BinaryReader br = new BinaryReader(fs))
			{
				br.BaseStream.Seek(0, SeekOrigin.Begin);
				b = br.ReadBytes((int)br.BaseStream.Length);
			}

			return b;
		}

		/// <summary>
		/// A null or empty name returns null, which makes generateQueryString leave out the albumid
		/// segment. Otherwise it takes the first album whose name matches ignoring case, and if
		/// none matches it creates a Public album with that name.
		/// </summary>
		private string getAlbumID(string albumName)
		{
			if (string.IsNullOrEmpty(albumName))
			{
				return null;
			}

			IList<ExternalAlbum> albums = this.GetAlbumList(null);
			foreach (ExternalAlbum album in albums)
			{
				if (string.Compare(albumName, album.Name, true) == 0)
				{
					return album.Id;
				}
			}

			return this.CreateNewAlbum(albumName, PicasaAlbumVisibility.Public, null);
		}

		/// <summary>
		/// Validation and album lookup or creation run synchronously on the caller's thread; only
		/// the POST itself is asynchronous. An unsupported type throws NotSupportedException here,
		/// whereas UploadMedia returns null.
		/// </summary>
		public void UploadAsync(FileInfo fileInfo, string Title, string Desc, string albumTitle, UploadDone callback)
		{
			// for making sure it will be image or video
			string mimeType = MimeTypeUtils.GetMimeTypeFromFileName(fileInfo.FullName);
			if ((mimeType != "image/bmp") &&
				(mimeType != "image/gif") &&
				(mimeType != "image/jpeg") &&
				(mimeType != "image/png") &&
				(mimeType != "video/3gpp") &&
				(mimeType != "video/avi") &&
				(mimeType != "video/quicktime") &&
				(mimeType != "video/mp4") &&
				(mimeType != "video/mpeg") &&
				(mimeType != "video/mpeg4") &&
				(mimeType != "video/msvideo") &&
				(mimeType != "video/x-ms-asf") &&
				(mimeType != "video/x-ms-wmv") &&
				(mimeType != "video/x-msvideo"))
			{
				throw new NotSupportedException("unsupported content type");
			}

			// Prepare raw multipart-related body
			byte[] data = ReadFile(fileInfo);
			string albumID = getAlbumID(albumTitle);
			Uri uri = new Uri(PicasawebService.PICASA_SERVER + generateQueryString("default", albumID, false, null));
			// Twenty-seven hyphens followed by the current tick count in hex, so the boundary
			// changes from call to call.
			string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
			byte[] postData = this.CreatePostData(data, mimeType, Title, Desc, boundary);

			// This is a plain HttpWebRequest handed to WebClientHelper, so neither UploadTimeOut
			// nor the 401/403 refresh-and-retry applies to this path.
			WebRequest httpRequest = HttpWebRequest.Create(uri);
			this.AddAuthorizationHeader(httpRequest.Headers);
			httpRequest.Headers.Add("GData-Version", "2");

			WebClientHelper httpRequestCallback = null;
			if (httpRequestCallback == null)
			{
				httpRequestCallback = new WebClientHelper(callback)
				{
					Method = "POST"
				};
				httpRequestCallback.RequestCompleted += OnRequestCompleted;
			}

			httpRequestCallback.SendRequest(httpRequest, postData, "multipart/related; boundary=" + boundary);
		}

		/// <summary>
		/// Synchronous upload that returns the created media parsed from the server reply, with
		/// OnlineOrder left at 0. Returns null for an unsupported type, an abort, a progress
		/// callback returning false, or a null request stream.
		/// </summary>
		public ExternalMedia UploadMedia(string AlbumId, string FilePath, string Title, string Desc, UploadCallback UploadCallback, IAbort iabort)
		{
			string mimeType = MimeTypeUtils.GetMimeTypeFromFileName(FilePath);
			if ((mimeType != "image/bmp") &&
				(mimeType != "image/gif") &&
				(mimeType != "image/jpeg") &&
				(mimeType != "image/png") &&
				(mimeType != "video/3gpp") &&
				(mimeType != "video/avi") &&
				(mimeType != "video/quicktime") &&
				(mimeType != "video/mp4") &&
				(mimeType != "video/mpeg") &&
				(mimeType != "video/mpeg4") &&
				(mimeType != "video/msvideo") &&
				(mimeType != "video/x-ms-asf") &&
				(mimeType != "video/x-ms-wmv") &&
				(mimeType != "video/x-msvideo"))
			{
				return null;
			}

			// FileShare.ReadWrite lets other processes keep the file open for writing while it is
			// read.
			using (Stream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				Uri uri = new Uri(PicasawebService.PICASA_SERVER + generateQueryString("default", AlbumId, false, null));
				string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
				StringBuilder sb = new StringBuilder();
				sb.Append("Media multipart posting\r\n");

				sb.Append("--" + boundary + "\r\n");
				sb.Append("Content-Type: application/atom+xml\r\n");
				sb.Append("\r\n");
				sb.Append("<entry xmlns='http://www.w3.org/2005/Atom'>");
				sb.Append("<title>" + HttpUtility.HtmlEncode(Title) + "</title>");
				sb.Append("<summary>" + HttpUtility.HtmlEncode(Desc) + "</summary>");
				sb.Append("<category scheme=\"http://schemas.google.com/g/2005#kind\" term=\"http://schemas.google.com/photos/2007#photo\"/>");
				sb.Append("</entry>");
				sb.Append("\r\n");

				sb.Append("--" + boundary + "\r\n");
				sb.AppendFormat("Content-Type: {0}\r\n", mimeType);
				sb.Append("\r\n");

				byte[] prologue = Encoding.UTF8.GetBytes(sb.ToString());
				byte[] mediaContent;
				using (MemoryStream ms = new MemoryStream())
				{
					int countRead;
					byte[] buffer = new byte[1024];
					while ((countRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
					{
						ms.Write(buffer, 0, countRead);
					}

					mediaContent = ms.ToArray();
				}

				byte[] epilogue = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

				// Offsets example: a 200-byte prologue, 5000 bytes of media and a 40-byte epilogue
				// give 5240 bytes, with the media at offset 200 and the epilogue at offset 5200.
				byte[] postData = new byte[prologue.Length + mediaContent.Length + epilogue.Length];
				Buffer.BlockCopy(prologue, 0, postData, 0, prologue.Length);
				Buffer.BlockCopy(mediaContent, 0, postData, prologue.Length, mediaContent.Length);
				Buffer.BlockCopy(epilogue, 0, postData, prologue.Length + mediaContent.Length, epilogue.Length);

				bool success = false;
				bool retry = false;
				HttpWebResponse response = null;
				// Each pass creates a new request and sends the whole postData again, so a retry
				// after a token refresh re-uploads everything.
				do
				{
					HttpWebRequestEx httpRequest = HttpWebRequestEx.Create(uri);
					httpRequest.Method = "POST";
					httpRequest.Timeout = this.UploadTimeOut;
					httpRequest.ContentType = "multipart/related; boundary=" + boundary;
					httpRequest.ContentLength = postData.Length;
					this.AddAuthorizationHeader(httpRequest.Headers);
					httpRequest.Headers.Add("GData-Version", "2");
					try
					{
						using (Stream getStream = httpRequest.GetRequestStream(iabort))
						{
							if (getStream == null)
							{
								return null;
							}

							// Writes in 51200-byte slices. For 120000 bytes the slices are 51200,
							// 51200 and 17600, and the callback sees (51200, 120000), (102400,
							// 120000) and (120000, 120000), each before its slice is written.
							int bufferSize = 1024 * 50;     // 50 KB
							int sentSize = 0;

							int postedCount = 0;
							while (postedCount < postData.Length)
							{
								if (iabort != null)
								{
									if (iabort.IsAbort())
									{
										httpRequest.Abort();
										return null;
									}
								}

								int size = Math.Min(bufferSize, postData.Length - postedCount);

								sentSize += size;

								if (UploadCallback != null)
								{
									// A false return from the progress callback cancels the
									// upload: the request is aborted and null is returned.
									if (!UploadCallback(postedCount + size, postData.Length))
									{
										httpRequest.Abort();
										return null;
									}
								}

								getStream.Write(postData, postedCount, size);
								postedCount += bufferSize;
							}

							getStream.Close();
							// The response wait uses no abort token; abort checks happen only
							// between slices.
							response = (HttpWebResponse)httpRequest.GetResponse(null);
							success = true;
						}
					}
					catch (WebException e)
					{
						if (e.Response is HttpWebResponse httpResponse)
						{
							if (httpResponse.StatusCode == HttpStatusCode.Forbidden || httpResponse.StatusCode == HttpStatusCode.Unauthorized)
							{
								if (!retry && this.RefreshAuth())
								{
									retry = true;
									continue;
								}

								using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
								{
									string responseResult = reader.ReadToEnd();
									throw new OnlineServiceForbiddenException(responseResult, e);
								}
							}
						}

						throw;
					}
				} while (!success);

				string result = null;
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					result = reader.ReadToEnd();
				}

				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(result);

				XmlElement root = xmlDoc.DocumentElement;

				// The upload reply's root element is itself the created entry, so GetMediaUrl and
				// the id lookup run on it directly.
				XmlElement entry = root;
				bool isVideo = false;
				string highrezUrl = string.Empty;
				string thumburl = string.Empty;
				GetMediaUrl(entry, ref isVideo, ref highrezUrl, ref thumburl);
				ExternalMedia info = null;
				if (isVideo)
				{
					info = new ExternalVideo();
				}
				else
				{
					info = new ExternalPhoto();
				}

				info.ServiceType = ServiceType.Picasa;
				info.Id = (entry.GetElementsByTagName("gphoto:id")[0] as XmlElement).InnerText;
				info.HighRezMediaUrl = highrezUrl;
				info.ThumbnailMediaUrl = thumburl;

				return info;
			}
		}

		/// <summary>
		/// CompleteSize counts the bytes written so far including the current slice, and TotalSize
		/// is the whole body including multipart framing. Returning false stops UploadMedia.
		/// </summary>
		public delegate bool UploadCallback(int CompleteSize, int TotalSize);
		public delegate void UploadDone(bool success);
		/// <summary>
		/// Both URLs can be overridden through app config; PICASA_SERVER must end with "/" because
		/// query paths are appended to it directly.
		/// </summary>
		private static readonly string PICASA_SERVER = Util.AppConfig.GetConfig("picasaServer", "https://picasaweb.google.com/data/feed/api/");
		private static readonly string PICASA_USER_URL = Util.AppConfig.GetConfig("picasaUserUrl", "https://picasaweb.google.com/data/entry/api/user/default");
		/// <summary>
		/// These field selectors limit the feed to the listed elements. PHOTO_FIELDS must keep
		/// media:content and media:thumbnail, because GetMediaUrl reads them.
		/// </summary>
		private static readonly string ALBUM_FIELDS = HttpUtility.UrlEncode("entry(@gd:etag,title,updated,gphoto:id,gphoto:numphotos,media:group(media:thumbnail))");
		private static readonly string PHOTO_FIELDS = HttpUtility.UrlEncode("entry(updated,title,gphoto:id,gphoto:size,gphoto:width,gphoto:height,gphoto:originalvideo,media:group(media:content,media:thumbnail))");
		private static readonly string PICASA_OAUTH2_DIALOG_URL = Util.AppConfig.GetConfig("googleOAuthDialogUrl", "https://accounts.google.com/o/oauth2/auth?client_id=YOUR_CLIENT_ID.apps.googleusercontent.com&redirect_uri=urn:ietf:wg:oauth:2.0:oob&scope=http://picasaweb.google.com/data/&response_type=code");
		private static readonly string PICASA_OAUTH2_URL = Util.AppConfig.GetConfig("googleOAuthTokenUrl", "https://accounts.google.com/o/oauth2/token");
		private static readonly string CLIENT_ID = "YOUR_CLIENT_ID.apps.googleusercontent.com";
		private static readonly string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
		private static readonly string PICASA_SERVICE_NAME = "lh2";
	}

	/// <summary>
	/// The concrete subtype records whether the item is a video or a photo. OnlineOrder is a public
	/// field, not a property.
	/// </summary>
	public abstract class ExternalMedia
	{
		public ServiceType ServiceType { get; set; }

		public string Id { get; set; }

		public string HighRezMediaUrl { get; set; }

		public string ThumbnailMediaUrl { get; set; }

		public int OnlineOrder;

		protected ExternalMedia()
		{
		}
	}

	public class ExternalVideo : ExternalMedia
	{
		public ExternalVideo()
		{
		}
	}

	public class ExternalPhoto : ExternalMedia
	{
		public ExternalPhoto()
		{
		}
	}

	/// <summary>
	/// GetAlbumList fills ServiceType, Id, Name and CoverThumbUrl.
	/// </summary>
	public class ExternalAlbum
	{
		public ServiceType ServiceType { get; set; }

		public string Id { get; set; }

		public string Name { get; set; }

		public string CoverId { get; set; }

		public string CoverThumbUrl { get; set; }

		public ExternalAlbum()
		{
		}
	}

	public class FacebookFriend
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public FacebookFriend()
		{
		}
	}

	public class UserAccount
	{
		public string UserId { get; set; }

		public string Name { get; set; }

		public UserAccount()
		{
		}
	}

	/// <summary>
	/// Report the result error information when Flickr service response is Error 
	/// </summary>
	internal class FlickrServiceException : Exception
	{
		/// <summary>
		/// Example: errorCode "98" and message "Invalid token" produce "Invalid token[code:98]".
		/// </summary>
		public FlickrServiceException(string errorCode, string message) :
			base(string.Format("{0}[code:{1}]", message, errorCode))
		{
		}
	}

	/// <summary>
	/// Thrown when a request is still refused with 401 or 403 after the single refresh attempt; the
	/// message is the server's error body.
	/// </summary>
	internal class OnlineServiceForbiddenException : Exception
	{
		public OnlineServiceForbiddenException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Base for bindable account profiles. Clone uses MemberwiseClone, a shallow copy, so the clone
	/// shares the original's PropertyChanged handlers and string references.
	/// </summary>
	public abstract class ServiceAccount : INotifyPropertyChanged, ICloneable
	{
#pragma warning disable 416
		public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 416
		public virtual void RaisePropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public ServiceType ServiceType { get; set; }

		public string AuthToken { get; set; }

		public string UserId { get; set; }

		public string Description
		{
			get { return this.description; }
			// Raises the notification only when the value actually changes.
			set
			{
				if (value != this.description)
				{
					this.description = value;
					this.RaisePropertyChanged("Description");
				}
			}
		}

		public string NickName
		{
			get { return this.nickname; }
			// Unlike Description, this raises the notification on every set, even when the value
			// is unchanged.
			set
			{
				this.nickname = value;
				this.RaisePropertyChanged("NickName");
			}
		}

		protected ServiceAccount()
		{
		}

		private string description;
		private string nickname;
	}

	public class FlickrAccount : ServiceAccount
	{
		public enum eAuthStatus
		{
			NotAuthorized,
			FrobGetted,     // waiting for the user to grant write permission on Flickr
			AuthFinished
		}

		/// <summary>
		/// When the status changes, it raises the flag name for the old state and then the one for
		/// the new state, so both bound IsStatus_* properties refresh. Example: going from
		/// NotAuthorized to FrobGetted raises "IsStatus_NotAuthoried" and then
		/// "IsStatus_FrobGetted".
		/// </summary>
		public eAuthStatus AuthStatus
		{
			get { return this.authstatus; }
			set
			{
				if (value != this.authstatus)
				{
					eAuthStatus orgValue = this.authstatus;
					this.authstatus = value;
					if (orgValue == eAuthStatus.NotAuthorized)
					{
						this.RaisePropertyChanged("IsStatus_NotAuthoried");
					}

					if (orgValue == eAuthStatus.FrobGetted)
					{
						this.RaisePropertyChanged("IsStatus_FrobGetted");
					}

					if (orgValue == eAuthStatus.AuthFinished)
					{
						this.RaisePropertyChanged("IsStatus_AuthFinished");
					}

					if (this.authstatus == eAuthStatus.NotAuthorized)
					{
						this.RaisePropertyChanged("IsStatus_NotAuthoried");
					}

					if (this.authstatus == eAuthStatus.FrobGetted)
					{
						this.RaisePropertyChanged("IsStatus_FrobGetted");
					}

					if (this.authstatus == eAuthStatus.AuthFinished)
					{
						this.RaisePropertyChanged("IsStatus_AuthFinished");
					}
				}
			}
		}

		public bool IsStatus_NotAuthoried
		{
			get { return this.AuthStatus == eAuthStatus.NotAuthorized; }
		}

		public bool IsStatus_FrobGetted
		{
			get { return this.AuthStatus == eAuthStatus.FrobGetted; }
		}

		public bool IsStatus_AuthFinished
		{
			get { return this.AuthStatus == eAuthStatus.AuthFinished; }
		}

		public FlickrAccount()
		{
			this.ServiceType = ServiceType.Flickr;
		}

		private eAuthStatus authstatus;
	}

	/// <summary>
	/// IsStatus_Authed is computed from AuthToken and raises nothing on its own; call
	/// RaiseStatusChanged after changing the token.
	/// </summary>
	public class FacebookAccount : ServiceAccount
	{

		public FacebookAccount()
		{
			this.ServiceType = ServiceType.Facebook;
		}

		/// <summary>
		/// Whether the profile is Authorized.
		/// </summary>
		public bool IsStatus_Authed
		{
			get
			{
				return !string.IsNullOrEmpty(this.AuthToken);
			}
		}

		public void RaiseStatusChanged()
		{
			this.RaisePropertyChanged("IsStatus_Authed");
		}
	}

	/// <summary>
	/// Counts as authorized only when both AuthToken and UserId are non-empty. AuthStatusChange and
	/// RaiseStatusChanged raise the same notification.
	/// </summary>
	public class PicasaAccount : ServiceAccount
	{
		public string RefreshToken { get; set; }

		public PicasaAccount()
		{
			this.ServiceType = ServiceType.Picasa;
		}

		public void AuthStatusChange()
		{
			this.RaisePropertyChanged("IsStatus_Authed");
		}

		/// <summary>
		/// Whether the profile is Authorized.
		/// </summary>
		public bool IsStatus_Authed
		{
			get
			{
				return !string.IsNullOrEmpty(this.AuthToken) &&
					   !string.IsNullOrEmpty(this.UserId);
			}
		}

		public void RaiseStatusChanged()
		{
			this.RaisePropertyChanged("IsStatus_Authed");
		}
	}

	/// <summary>
	/// IsStatus_Authed depends only on AuthToken; RaiseStatusChanged must be called after the token
	/// changes for bindings to update.
	/// </summary>
	public class ShutterflyAccount : ServiceAccount
	{

		public ShutterflyAccount()
		{
			this.ServiceType = ServiceType.Shutterfly;
		}

		/// <summary>
		/// Whether the profile is Authorized.
		/// </summary>
		public bool IsStatus_Authed
		{
			get
			{
				return !string.IsNullOrEmpty(this.AuthToken);
			}
		}

		public void RaiseStatusChanged()
		{
			this.RaisePropertyChanged("IsStatus_Authed");
		}
	}
}
