/// <summary>
/// Build mode of the score board; live refuses a score that was already sent.
/// </summary>
public enum DeveloperType {
	live
}
