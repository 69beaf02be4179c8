/// <summary>
/// Event ids for EventManager, which keys its events by int, so these are int constants.
/// </summary>
public static class EventType {
	public const int VM_PAUSED = Constants.EVENT_VIDEO_AD_STARTED;
	public const int VM_RESUMED = Constants.EVENT_VIDEO_AD_FINISHED;
}
