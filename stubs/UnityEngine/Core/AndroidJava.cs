// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: no Java here, so each call is written
// to the log as "AndroidJavaObject <class>.<method>(args)"; an object result is a new stand-in
// object named after the method or field that gave it.
using System;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Note(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Note(methodName, args); return Result<T>(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { Note(methodName, args); return Result<T>(methodName); }
		public T GetStatic<T>(string fieldName) { Note(fieldName, null); return Result<T>(fieldName); }
		public void Dispose() { }
		public override string ToString() { return className; }

		void Note(string member, object[] args) {
			Host.Write("AndroidJavaObject " + className + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}
		static T Result<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
