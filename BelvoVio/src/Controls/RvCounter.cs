namespace BelvoVio.Controls
{
    /// <summary>
    /// A long-press target the Android head renders with LongPressGestureRecognizerRenderer, which
    /// treats it as a LongPressGestureRecognizer.
    /// </summary>
    public class RvCounter : LongPressGestureRecognizer
    {
    }
}
