/// <summary>
/// Whether scores are sent as free entries or tied to a registered user's progress.
/// </summary>
public enum TrackingType {
	FreeEntry,
	TrackProgress
}
