/// <summary>
/// Outcome of an image download; NONE until it has been tried.
/// </summary>
public enum eDownloadResult
{
    NONE,
    SUCCESS,
    ERROR
}
