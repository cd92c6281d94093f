/// <summary>
/// Declares a page scroll view that shows the page at a given index.
/// </summary>
public interface IPageScrollView {

    void ShowPage (int index);

}
