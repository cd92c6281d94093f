/// <summary>
/// Declares a single method that receives an integer sorting layer.
/// </summary>
public interface ISortingLayer {
    void sortingLayer(int layer);
}
