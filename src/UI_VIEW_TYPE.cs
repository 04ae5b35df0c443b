/// <summary>
/// The views UIManager switches between. Plain int constants, so ShowView takes them and plain
/// numbers alike: 5 is the shop and 7 the chapter-complete view.
/// </summary>
public class UI_VIEW_TYPE
{
    public const int VIEW_MAIN = 1;
    public const int VIEW_LEVEL = 2;
    public const int VIEW_ABOUT = 3;
    public const int VIEW_CHART = 4;
    public const int VIEW_SHOP = 5;
    public const int VIEW_MAP = 6;
    public const int VIEW_CHAPTER_COMPLETE = 7;
}
