// Stand-in for the Google Play Games plug-in's native layer (GooglePlayGames.Native.PInvoke and
// Cwrapper): the "native" objects are held by the stand-in in a handle table (Cwrapper.NativeHeap),
// VideoManager's calls act on the capture-capabilities responses held there. A test makes one with
// VideoManager.NewGetCaptureCapabilitiesResponse(status, camera, mic, writeStorage).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.Native.Cwrapper {
	public static class NativeHeap {
		static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		static long next = 0x1000;

		public static IntPtr Alloc(object o) {
			IntPtr p = new IntPtr(next += 0x10);
			objects[p] = o;
			return p;
		}

		public static T Get<T>(HandleRef self) { return (T)objects[self.Handle]; }
		public static void Free(HandleRef self) { objects.Remove(self.Handle); }
		public static bool Holds(IntPtr p) { return objects.ContainsKey(p); }
	}

	public static class CommonErrorStatus {
		public enum ResponseStatus { VALID = 1, ERROR_NOT_AUTHORIZED = -3 }
	}

	public class VideoCapabilities {
		public bool CameraSupported, MicSupported, WriteStorageSupported;
	}

	/// <summary>
	/// Each call here reads or frees a managed object held in NativeHeap, where the plug-in's
	/// Cwrapper methods call into the native Play Games library through P/Invoke.
	/// </summary>
	public static class VideoManager {
		class CaptureCapabilitiesResponse {
			public CommonErrorStatus.ResponseStatus Status;
			public VideoCapabilities Capabilities;
		}

		public static IntPtr NewGetCaptureCapabilitiesResponse(CommonErrorStatus.ResponseStatus status, bool camera, bool mic, bool writeStorage) {
			VideoCapabilities caps = new VideoCapabilities { CameraSupported = camera, MicSupported = mic, WriteStorageSupported = writeStorage };
			return NativeHeap.Alloc(new CaptureCapabilitiesResponse { Status = status, Capabilities = caps });
		}

		public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) {
			NativeHeap.Free(self);
		}

		public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) {
			return NativeHeap.Get<CaptureCapabilitiesResponse>(self).Status;
		}

		// The caller owns the returned capabilities object and disposes it on its own.
		public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self) {
			// The new handle points to the same managed capabilities object, so freeing either
			// handle leaves the other one readable.
			return NativeHeap.Alloc(NativeHeap.Get<CaptureCapabilitiesResponse>(self).Capabilities);
		}
	}
}

namespace GooglePlayGames.Native.PInvoke {
	public abstract class BaseReferenceHolder : IDisposable {
		HandleRef selfPointer;

		public BaseReferenceHolder(IntPtr pointer) {
			selfPointer = new HandleRef(this, pointer);
		}

		protected abstract void CallDispose(HandleRef selfPointer);

		public bool IsDisposed() {
			return selfPointer.Handle == IntPtr.Zero;
		}

		public HandleRef SelfPtr() {
			if (IsDisposed()) throw new InvalidOperationException("Attempted to use object after it was cleaned up");
			return selfPointer;
		}

		public void Dispose() {
			if (IsDisposed()) return;
			CallDispose(selfPointer);
			selfPointer = new HandleRef(this, IntPtr.Zero);
		}
	}

	public class NativeVideoCapabilities : BaseReferenceHolder {
		public NativeVideoCapabilities(IntPtr selfPointer) : base(selfPointer) {
		}

		protected override void CallDispose(HandleRef selfPointer) {
			NativeHeap.Free(selfPointer);
		}

		public bool IsCameraSupported() { return NativeHeap.Get<VideoCapabilities>(SelfPtr()).CameraSupported; }
		public bool IsMicSupported() { return NativeHeap.Get<VideoCapabilities>(SelfPtr()).MicSupported; }
		public bool IsWriteStorageSupported() { return NativeHeap.Get<VideoCapabilities>(SelfPtr()).WriteStorageSupported; }

		public static NativeVideoCapabilities FromPointer(IntPtr pointer) {
			return pointer.Equals(IntPtr.Zero) ? null : new NativeVideoCapabilities(pointer);
		}
	}
}
