/// <summary>
/// Content with several layers; a hit takes one. OnChangeLayer gets the layers left (0: gone).
/// </summary>
public interface ILayered
{
    int layer { get; set; }
    int GetLayerCount();
    void OnChangeLayer(int layer);
    int destroyLayerReward { get; }
}
