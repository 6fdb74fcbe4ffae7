/// <summary>
/// Told of the scrolling of the list that holds it.
/// </summary>
public interface OnScrollChangeListener
{
    void OnScrollChange(float x, float y);
    void OnScrollDrag(float x, float y);
    void OnScrollDragBegin(float x, float y);
    void OnScrollDragEnd(float x, float y);
}
