/// <summary>
/// The scene's tags; PiecesController compares them by name.
/// </summary>
public enum ConstTag
{
    Death,
    Pieces,
    Bread,
    Pan
}
