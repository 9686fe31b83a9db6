/// <summary>
/// Sound names; each value's number picks its clip from AudioManager.clips.
/// </summary>
public enum AudioName
{
    Click1,
    ShowPopup
}
