// Stand-in for the Facebook service's storage: one account's user, albums, photos, videos and
// upload limits kept as plain files in a local folder (see Session.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Schema;

namespace Facebook.Session
{
    internal class AccountStore
    {
        private readonly string root;

        public AccountStore(string root)
        {
            this.root = root;
        }

        private string AlbumsDir
        {
            get { return Path.Combine(root, "albums"); }
        }

        private string VideosDir
        {
            get { return Path.Combine(root, "videos"); }
        }

        private static string NewId()
        {
            return DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        private static string[] ReadLines(string file, int count)
        {
            string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            Array.Resize(ref lines, Math.Max(count, lines.Length));
            return lines;
        }

        /// <summary>account.txt holds the user id and the name.</summary>
        public userEx GetOrCreateUser()
        {
            string file = Path.Combine(root, "account.txt");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(root);
                // The account is made on first read, its id taken from the clock and its name from
                // the Windows user; the service never creates an account on a read.
                File.WriteAllLines(file, new[] { (DateTime.UtcNow.Ticks % 1000000000L).ToString(), Environment.UserName });
            }

            string[] lines = ReadLines(file, 2);
            return new userEx { uid = long.Parse(lines[0]), name = lines[1] };
        }

        /// <summary>friends.txt holds one "uid name" line per friend.</summary>
        public IList<user> GetFriends()
        {
            return ReadLines(Path.Combine(root, "friends.txt"), 0)
                .Where(l => !string.IsNullOrWhiteSpace(l))
                .Select(l => l.Split(new[] { ' ' }, 2))
                .Select(p => NewUser(long.Parse(p[0]), p.Length > 1 ? p[1] : ""))
                .ToList();
        }

        public user NewUser(long uid, string name)
        {
            return new user { uid = uid, name = name, picturePath = Path.Combine(root, "pictures", uid + ".png") };
        }

        /// <summary>limits.txt holds the video size limit in bytes and the length limit in seconds.</summary>
        public video_limits GetVideoLimits()
        {
            // Without limits.txt the limits are fixed numbers, where the service reports the
            // limits of the signed-in user.
            string[] parts = File.Exists(Path.Combine(root, "limits.txt"))
                ? File.ReadAllText(Path.Combine(root, "limits.txt")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                : new[] { "1073741824", "1200" };
            return new video_limits { video_upload_limits = new video_upload_limits { size = long.Parse(parts[0]), length = long.Parse(parts[1]) } };
        }

        /// <summary>Each album is a folder albums/&lt;id&gt; whose album.txt holds name, location, description, type and cover.</summary>
        public IList<albumEx> GetAlbums()
        {
            if (!Directory.Exists(AlbumsDir))
            {
                return new List<albumEx>();
            }

            return Directory.GetDirectories(AlbumsDir).OrderBy(d => d).Select(d => ReadAlbum(Path.GetFileName(d))).ToList();
        }

        private albumEx ReadAlbum(string id)
        {
            string[] l = ReadLines(Path.Combine(AlbumsDir, id, "album.txt"), 5);
            return new albumEx { id = id, name = l[0], location = l[1], description = l[2], type = l[3], cover_photo = l[4] };
        }

        private void WriteAlbum(albumEx a)
        {
            Directory.CreateDirectory(Path.Combine(AlbumsDir, a.id));
            File.WriteAllLines(Path.Combine(AlbumsDir, a.id, "album.txt"), new[] { a.name, a.location, a.description, a.type, a.cover_photo });
        }

        public albumEx CreateAlbum(string name, string location, string description, string type)
        {
            albumEx album = new albumEx { id = NewId(), name = name, location = location ?? "", description = description ?? "", type = type, cover_photo = "" };
            WriteAlbum(album);
            return album;
        }

        /// <summary>Stores a photo in the album; an empty album id means the application's album.</summary>
        public photo AddPhoto(string aid, string caption, string extension, byte[] data)
        {
            if (string.IsNullOrEmpty(aid))
            {
                albumEx app = GetAlbums().FirstOrDefault(a => a.type == "app") ?? CreateAlbum("Photos", "", "", "app");
                aid = app.id;
            }

            albumEx album = ReadAlbum(aid);
            if (!File.Exists(Path.Combine(AlbumsDir, aid, "album.txt")))
            {
                throw new Facebook.Utility.FacebookException("Invalid album id " + aid);
            }

            string pid = NewId();
            File.WriteAllBytes(Path.Combine(AlbumsDir, aid, pid + extension), data);
            File.WriteAllText(Path.Combine(AlbumsDir, aid, pid + ".txt"), caption ?? "");
            if (string.IsNullOrEmpty(album.cover_photo))
            {
                album.cover_photo = pid;
                WriteAlbum(album);
            }

            return ReadPhoto(aid, pid);
        }

        private photo ReadPhoto(string aid, string pid)
        {
            string dir = Path.Combine(AlbumsDir, aid);
            string file = Directory.GetFiles(dir, pid + ".*").First(f => !f.EndsWith(".txt"));
            return new photo { pid = pid, caption = File.ReadAllText(Path.Combine(dir, pid + ".txt")), src = new Uri(file).AbsoluteUri };
        }

        /// <summary>Photos of one album, or of all albums when aid is empty; pids, when given, filter them.</summary>
        public IList<photo> GetPhotos(string aid, List<string> pids)
        {
            IEnumerable<string> albums = string.IsNullOrEmpty(aid) ? GetAlbums().Select(a => a.id) : new[] { aid };
            return albums
                .SelectMany(a => Directory.GetFiles(Path.Combine(AlbumsDir, a), "*.txt")
                    .Where(f => Path.GetFileName(f) != "album.txt")
                    .OrderBy(f => f)
                    .Select(f => ReadPhoto(a, Path.GetFileNameWithoutExtension(f))))
                .Where(p => pids == null || pids.Contains(p.pid))
                .ToList();
        }

        /// <summary>Stores a video in videos/ with its title and description; refuses one over the size limit.</summary>
        public video AddVideo(string title, string description, string extension, byte[] data)
        {
            if (data.Length > GetVideoLimits().video_upload_limits.size)
            {
                throw new Facebook.Utility.FacebookException("The video is larger than the upload limit.");
            }

            Directory.CreateDirectory(VideosDir);
            string id = NewId();
            File.WriteAllBytes(Path.Combine(VideosDir, id + extension), data);
            File.WriteAllLines(Path.Combine(VideosDir, id + ".txt"), new[] { title ?? "", description ?? "" });
            return new video { title = title };
        }
    }
}
