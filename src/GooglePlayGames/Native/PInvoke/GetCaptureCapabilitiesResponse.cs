/*
 * Wraps a native video capture capabilities response and reads its status and data through
 * VideoManager native calls. FromPointer yields null for a zero pointer, so callers check for null
 * before reading; CallDispose releases the handle with the matching native dispose function.
 */
using System;
using System.Runtime.InteropServices;
using C = GooglePlayGames.Native.Cwrapper.VideoManager;
using Status = GooglePlayGames.Native.Cwrapper.CommonErrorStatus;

namespace GooglePlayGames.Native.PInvoke {

	/* Wraps the native response to a request for the video capture capabilities. */
	internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder {

		internal GetCaptureCapabilitiesResponse(IntPtr selfPointer) : base(selfPointer) {
		}

		protected override void CallDispose(HandleRef selfPointer) {
			C.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
		}

		internal Status.ResponseStatus GetStatus() {
			return C.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
		}

		internal bool RequestSucceeded() {
			// Any status above zero counts as success; zero and negative codes count as failure.
			return GetStatus() > 0;
		}

		internal NativeVideoCapabilities GetData() {
			return NativeVideoCapabilities.FromPointer(
				C.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
		}

		/* Returns null when the pointer is empty. */
		internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer) {
			if (pointer.Equals(IntPtr.Zero)) {
				return null;
			}
			return new GetCaptureCapabilitiesResponse(pointer);
		}
	}
}
