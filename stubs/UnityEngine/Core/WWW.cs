// Stand-in for Unity's WWW and AsyncOperation. WWW reads file URLs and the Android
// jar:file://<dataPath>!/assets/<file> URL from <dataPath>/StreamingAssets; http(s) goes only to
// Host.HttpBase (path and query appended) and fails as offline when that is null. A request
// completes two frames after it starts.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		internal int startFrame, scene = -1;
		internal bool done;
		public bool allowSceneActivation = true;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Grows by 0.3 per frame up to 0.9 (0.6 after two frames), not by real loading work as in
		/// Unity.
		/// </summary>
		public float progress { get { return done ? 1f : Math.Min(0.9f, (Time.frameCount - startFrame) * 0.3f); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly int doneFrame;
		byte[] data;
		readonly string failure;

		public WWW(string url) {
			doneFrame = Time.frameCount + 2;
			// The request runs to the end right here and blocks the caller, whereas Unity's WWW
			// downloads in the background.
			try { data = Fetch(url); } catch (Exception e) { failure = e.Message; }
		}
		static byte[] Fetch(string url) {
			const string jar = "jar:file://", assets = "!/assets/";
			if (url.StartsWith(jar) && url.Contains(assets)) {
				int i = url.IndexOf(assets);
				return Read(Path.Combine(url.Substring(jar.Length, i - jar.Length), "StreamingAssets", url.Substring(i + assets.Length)));
			}
			if (url.StartsWith("file://")) return Read(new Uri(url).LocalPath);
			if (url.StartsWith("http://") || url.StartsWith("https://")) {
				if (Host.HttpBase == null) throw new Exception("offline: no internet");
				HttpResponseMessage r = client.GetAsync(Host.HttpBase.TrimEnd('/') + new Uri(url).PathAndQuery).GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
				return r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
			throw new Exception("unsupported URL: " + url);
		}
		static byte[] Read(string path) {
			if (!File.Exists(path)) throw new Exception("Couldn't open file " + path);
			return File.ReadAllBytes(path);
		}

		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { data = null; }
	}
}
